// Engine stand-in: rendering and media data (textures, sprites, materials, renderers, particles, animation, audio); nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	/// <summary>Base of textures: a size and pixels row by row from the bottom-left corner.</summary>
	public class Texture : Object
	{
		protected int m_Width, m_Height;
		internal Color[] m_Pixels;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
		protected Texture(int w, int h) { m_Width = w; m_Height = h; m_Pixels = new Color[w * h]; }
	}

	/// <summary>Texture with pixels in memory.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height) { }
		/// <summary>The pixel at (x, y), coordinates wrapping around (repeat).</summary>
		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0) return Color.clear;
			return m_Pixels[((y % m_Height) + m_Height) % m_Height * m_Width + ((x % m_Width) + m_Width) % m_Width];
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }
		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_Pixels, colors.Length);
		}
		/// <summary>Copies the source rectangle of RenderTexture.active (blank when none) to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					Color c = rt != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height ? rt.m_Pixels[sy * rt.width + sx] : Color.clear;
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
	}

	/// <summary>Texture a camera renders into.</summary>
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int antiAliasing = 1;
		public RenderTexture(int width, int height, int depth) : base(width, height) { }
		/// <summary>What Camera.Render draws: nothing but the camera's background colour (a blank image).</summary>
		internal void Fill(Color c) { for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = c; }
	}

	/// <summary>Part of a texture drawn as a 2D image.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		/// <summary>pivot is relative (0..1) to the rect.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}

	/// <summary>Shader values: a colour.</summary>
	public class Material : Object
	{
		public Color color = Color.white;
	}

	/// <summary>Base of components that draw (sorting, material).</summary>
	public class Renderer : Component
	{
		static readonly List<string> layers = new List<string> { "Default" };
		public int sortingOrder;
		public int sortingLayerID;
		public string sortingLayerName
		{
			get { return sortingLayerID >= 0 && sortingLayerID < layers.Count ? layers[sortingLayerID] : "Default"; }
			set { int i = layers.IndexOf(value ?? "Default"); if (i < 0) { layers.Add(value); i = layers.Count - 1; } sortingLayerID = i; }
		}
	}

	/// <summary>Draws a sprite.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Draws a particle system's particles.</summary>
	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Particle emitter: how long it emits and how long its particles live.</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public float duration = 5f, startLifetime = 5f;
		public bool loop = true;
	}

	/// <summary>Animation data: a name and a length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>Play state of one clip in an Animation, on a clock of scaled time; the clip stops at its end.</summary>
	public class AnimationState
	{
		public readonly AnimationClip clip;
		bool on;
		float m_Start;
		public AnimationState(AnimationClip clip) { this.clip = clip; }
		public float length { get { return clip.length; } }
		internal bool playing { get { if (on && Time.time - m_Start >= length) on = false; return on; } }
		/// <summary>Seconds played; 0 once stopped or ended.</summary>
		public float time
		{
			get { return playing ? Time.time - m_Start : 0f; }
			set { m_Start = Time.time - value; }
		}
		internal void Play() { if (!playing) { on = true; m_Start = Time.time; } }
		internal void Stop() { on = false; }
	}

	/// <summary>Legacy animation player. The host registers clips with AddClip(clip, name) (AnimationClip.length set).</summary>
	public class Animation : Behaviour
	{
		sealed class Own { public object owner; public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>(); }
		AnimationClip[] m_Clips = new AnimationClip[0];
		string[] m_Names = new string[0];
		Own m_Own;
		/// <summary>The play states, made afresh for a copy made by Instantiate.</summary>
		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_Own == null || !ReferenceEquals(m_Own.owner, this))
				{
					m_Own = new Own { owner = this };
					for (int i = 0; i < m_Clips.Length; i++) m_Own.states[m_Names[i]] = new AnimationState(m_Clips[i]);
				}
				return m_Own.states;
			}
		}
		public void AddClip(AnimationClip clip, string newName)
		{
			Dictionary<string, AnimationState> st = States;
			m_Clips = new List<AnimationClip>(m_Clips) { clip }.ToArray();
			m_Names = new List<string>(m_Names) { newName }.ToArray();
			st[newName] = new AnimationState(clip);
		}
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		/// <summary>Stops the other clips and plays this one from the start unless it is playing already.</summary>
		public bool Play(string animation)
		{
			AnimationState p = this[animation];
			if (p == null) return false;
			foreach (AnimationState s in States.Values) if (s != p) s.Stop();
			p.Play();
			return true;
		}
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
	}

	/// <summary>Sound data: its length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Sound player: a clock of its clip's length (silent).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		float m_Start = -1f;
		public bool isPlaying { get { return m_Start >= 0f && clip != null && (loop || Time.unscaledTime - m_Start < clip.length); } }
		public void Play() { m_Start = Time.unscaledTime; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
