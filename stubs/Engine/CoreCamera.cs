// Engine stand-in: Camera (world/screen/viewport mapping, nothing drawn), Ray, and 2D colliders with Physics2D.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A ray from origin along direction.</summary>
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A view of the world mapped onto the screen (orthographic by default, looking along its forward axis).</summary>
	public class Camera : Behaviour
	{
		/// <summary>Fills targetTexture when Render is called (the render-data stand-in sets it).</summary>
		public static Action<Camera> RenderHook;
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		float m_Aspect = -1f;

		static readonly List<Camera> made = new List<Camera>();
		public Camera() { made.Add(this); }
		static List<Camera> Live()
		{
			made.RemoveAll(c => c.destroyed);
			return made.FindAll(c => c.on && (object)c.go != null && c.go.activeInHierarchy);
		}
		/// <summary>The first enabled camera tagged MainCamera, else the first enabled one.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Live()) { if (c.go.tag == "MainCamera") return c; if (first == null) first = c; }
				return first;
			}
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Live().ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }

		public int pixelWidth { get { return (int)((targetTexture != null ? targetTexture.width : Screen.width) * rect.width); } }
		public int pixelHeight { get { return (int)((targetTexture != null ? targetTexture.height : Screen.height) * rect.height); } }
		public Rect pixelRect
		{
			get { float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height; return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h); }
		}
		public float aspect { get { return m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } set { m_Aspect = value; } }
		public void ResetAspect() { m_Aspect = -1f; }

		public void Render() { if (RenderHook != null) RenderHook(this); }

		/// <summary>Half height of the view at that distance in front of the camera.</summary>
		float Half(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = Half(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = Half(l.z);
			return h == 0f ? new Vector3(0.5f, 0.5f, l.z) : new Vector3(l.x / (2f * h * aspect) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		/// <summary>Ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : (near - transform.position).normalized;
			return new Ray(near, dir);
		}
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(ViewportToScreenPoint(v)); }
	}

	/// <summary>Base of the 2D colliders.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public bool usedByEffector;
		/// <summary>True if the world point (z ignored) lies inside.</summary>
		public virtual bool OverlapPoint(Vector2 point) { return false; }
		internal Vector3 Local(Vector2 point) { Transform t = transform; return t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z)); }
	}

	/// <summary>Box of size around offset, in the object's local space.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 l = Local(point);
			return Math.Abs(l.x - offset.x) <= size.x / 2f && Math.Abs(l.y - offset.y) <= size.y / 2f;
		}
	}

	/// <summary>Circle of radius around offset, scaled by the larger of the object's x/y scale.</summary>
	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), dx = point.x - c.x, dy = point.y - c.y;
			return dx * dx + dy * dy <= r * r;
		}
	}

	/// <summary>What Physics2D.Raycast found; converts to false when nothing.</summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	/// <summary>2D queries over the enabled colliders of active objects.</summary>
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static bool queriesHitTriggers = true;

		/// <summary>The collider at the point: nearest the camera (lowest z), then the newest.</summary>
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			Collider2D best = null;
			float bestZ = 0f;
			foreach (Component c in EngineHost.comps.ToArray())
			{
				Collider2D k = c as Collider2D;
				if (k == null || k.destroyed || !k.on || !k.go.activeInHierarchy || (layerMask & (1 << k.go.layer)) == 0) continue;
				if (k.isTrigger && !queriesHitTriggers || !k.OverlapPoint(point)) continue;
				float z = k.transform.position.z;
				if (best == null || z <= bestZ) { best = k; bestZ = z; }
			}
			return best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		/// <summary>First collider along the ray (one containing the origin first), sampled in small steps.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			float max = len == 0f ? 0f : Math.Min(distance, 100f), step = 0.02f;
			for (float d = 0f; d <= max; d += step)
			{
				Vector2 p = len == 0f ? origin : origin + direction * (d / len);
				Collider2D k = OverlapPoint(p, layerMask);
				if (k != null) return new RaycastHit2D { collider = k, point = p, distance = d, fraction = max > 0f ? d / max : 0f, normal = len == 0f ? Vector2.zero : -direction / len };
			}
			return new RaycastHit2D();
		}
	}
}
