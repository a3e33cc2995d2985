// Engine stand-in: rendering and media data (textures, sprites, materials, renderers, particles, animation, audio); nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13, BGRA32 = 14, RGB = RGB24, RGBA = RGBA32 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	/// <summary>Base of textures.</summary>
	public class Texture : Object
	{
		protected int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public int anisoLevel = 1;
		/// <summary>Pixels row by row from the bottom-left corner.</summary>
		protected Color[] m_Pixels;
		protected void Alloc(int w, int h) { m_Width = w; m_Height = h; m_Pixels = new Color[w * h]; }
	}

	/// <summary>Texture with pixels in memory.</summary>
	public class Texture2D : Texture
	{
		public readonly TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.format = format; Alloc(width, height); }
		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0) return Color.clear;
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
			else { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
			return m_Pixels[y * m_Width + x];
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_Pixels, colors.Length);
		}
		public void Resize(int width, int height) { Alloc(width, height); }
		/// <summary>Copies the source rectangle of RenderTexture.active (blank when none) to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height ? rt.pixels[sy * rt.width + sx] : Color.clear;
					SetPixel(destX + x, destY + y, c);
				}
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>JPG bytes of the pixels (quality 1..100).</summary>
		public byte[] EncodeToJPG(int quality)
		{
			byte[] data = new byte[m_Width * m_Height * 3];
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[(m_Height - 1 - y) * m_Width + x];
					int i = (y * m_Width + x) * 3;
					data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b;
				}
			using (MemoryStream ms = new MemoryStream())
			{
				new ImageWriter().WriteJpg(data, m_Width, m_Height, ColorComponents.RedGreenBlue, ms, Mathf.Clamp(quality, 1, 100));
				return ms.ToArray();
			}
		}
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
	}

	/// <summary>Texture a camera renders into; Camera.Render fills it with the camera's clear colour (blank image).</summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth, antiAliasing = 1;
		static RenderTexture()
		{
			Camera.RenderHook = cam =>
			{
				RenderTexture rt = cam.targetTexture;
				Color c = cam.clearFlags == CameraClearFlags.SolidColor || cam.clearFlags == CameraClearFlags.Skybox ? cam.backgroundColor : Color.clear;
				if (rt != null) for (int i = 0; i < rt.m_Pixels.Length; i++) rt.m_Pixels[i] = c;
			};
		}
		public RenderTexture(int width, int height, int depth) { this.depth = depth; Alloc(width, height); }
		/// <summary>The rendered pixels, row by row from the bottom-left corner.</summary>
		public Color[] pixels { get { return m_Pixels; } }
		public bool Create() { return true; }
		public void Release() { }
	}

	/// <summary>Part of a texture drawn as a 2D image.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>pivot is relative (0..1) to the rect.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}
	}

	/// <summary>Shader by name.</summary>
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Shader with values (colour, main texture).</summary>
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	/// <summary>Base of components that draw (sorting, material).</summary>
	public class Renderer : Component
	{
		static readonly List<string> layers = new List<string> { "Default" };
		bool m_Enabled = true;
		Material m_Material;
		bool m_Instanced;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder;
		public int sortingLayerID;
		public string sortingLayerName
		{
			get { return sortingLayerID >= 0 && sortingLayerID < layers.Count ? layers[sortingLayerID] : "Default"; }
			set { int i = layers.IndexOf(value ?? "Default"); if (i < 0) { layers.Add(value); i = layers.Count - 1; } sortingLayerID = i; }
		}
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Instanced = false; } }
		/// <summary>This renderer's own copy of its material.</summary>
		public Material material
		{
			get { if (!m_Instanced && m_Material != null) { m_Material = new Material(m_Material); m_Material.name += " (Instance)"; m_Instanced = true; } return m_Material; }
			set { m_Material = value; m_Instanced = true; }
		}
	}

	/// <summary>Draws a sprite.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	/// <summary>Draws a particle system's particles.</summary>
	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Particle emitter: a clock of duration (looping or not) plus particle lifetime.</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float duration = 5f, startLifetime = 5f;
		public bool loop = true, playOnAwake = true;
		float m_Start = -1f;
		public bool isPlaying { get { return m_Start >= 0f && (loop || Time.time - m_Start < duration + startLifetime); } }
		public bool isStopped { get { return !isPlaying; } }
		public float time { get { return m_Start < 0f ? 0f : loop ? (Time.time - m_Start) % duration : Mathf.Min(Time.time - m_Start, duration); } }
		public void Play() { if (!isPlaying) m_Start = Time.time; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_Start = -1f; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() { }
	}

	/// <summary>Animation data: a name and a length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode;
		public bool legacy = true;
	}

	/// <summary>Play state of one clip in an Animation, on a clock of scaled time.</summary>
	public class AnimationState
	{
		public readonly AnimationClip clip;
		public readonly string name;
		public float speed = 1f, weight = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		float m_Time, m_Start;
		public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		public float length { get { return clip.length; } }
		bool Ends { get { return wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever; } }
		void Tick() { if (enabled && Ends && (Time.time - m_Start) * speed >= length) { enabled = false; m_Time = 0f; } }
		/// <summary>Seconds played; a clip that does not loop stops at its end and goes back to 0.</summary>
		public float time
		{
			get
			{
				Tick();
				if (!enabled) return m_Time;
				float t = (Time.time - m_Start) * speed;
				return wrapMode == WrapMode.ClampForever ? Mathf.Min(t, length) : t;
			}
			set { m_Time = value; m_Start = Time.time - (speed != 0f ? value / speed : 0f); }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public bool playing { get { Tick(); return enabled; } }
		internal void Play() { if (!playing) { enabled = true; time = 0f; } }
		internal void Stop() { enabled = false; m_Time = 0f; }
	}

	/// <summary>Legacy animation player. The host registers clips with AddClip(clip, name) (AnimationClip.length set).</summary>
	public class Animation : Behaviour
	{
		sealed class Own { public object owner; public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>(); }
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		AnimationClip[] m_Clips = new AnimationClip[0];
		string[] m_Names = new string[0];
		Own m_Own;
		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_Own == null || !ReferenceEquals(m_Own.owner, this))
				{
					m_Own = new Own { owner = this };
					for (int i = 0; i < m_Clips.Length; i++) m_Own.states[m_Names[i]] = new AnimationState(m_Clips[i], m_Names[i]);
				}
				return m_Own.states;
			}
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			int n = m_Clips.Length;
			AnimationClip[] c = new AnimationClip[n + 1]; string[] s = new string[n + 1];
			Array.Copy(m_Clips, c, n); Array.Copy(m_Names, s, n);
			c[n] = clip; s[n] = newName;
			Dictionary<string, AnimationState> st = States;
			m_Clips = c; m_Names = s;
			st[newName] = new AnimationState(clip, newName);
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
		public int GetClipCount() { return m_Clips.Length; }
		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		/// <summary>Plays the default clip.</summary>
		public bool Play() { return clip != null && Play(NameOf(clip)); }
		/// <summary>Stops the other clips and plays this one from the start unless it is playing already.</summary>
		public bool Play(string animation)
		{
			AnimationState p = this[animation];
			if (p == null) return false;
			foreach (AnimationState s in States.Values) if (s != p) s.Stop();
			p.Play();
			return true;
		}
		public void Stop() { foreach (AnimationState s in States.Values) s.Stop(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
		string NameOf(AnimationClip c) { int i = Array.IndexOf(m_Clips, c); return i >= 0 ? m_Names[i] : c.name; }
	}

	/// <summary>Sound data: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	/// <summary>Sound player: a clock of its clip's length (silent).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		float m_Start = -1f;
		public bool isPlaying { get { return m_Start >= 0f && clip != null && (loop || Time.unscaledTime - m_Start < clip.length); } }
		public void Play() { m_Start = Time.unscaledTime; }
		public void Stop() { m_Start = -1f; }
		public void Pause() { m_Start = -1f; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
