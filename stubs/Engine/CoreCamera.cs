// Engine stand-in: Camera (orthographic world/screen/viewport mapping; Render draws only the background colour), Ray, and the 2D box collider with Physics2D.Raycast.
using System;

namespace UnityEngine
{
	/// <summary>A ray starting at origin.</summary>
	public struct Ray
	{
		public Vector3 origin { get; set; }
	}

	/// <summary>An orthographic view of the world mapped onto the screen (or its target texture), looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged MainCamera (null when none).</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in EngineHost.comps)
				{
					Camera k = c as Camera;
					if (k != null && !k.destroyed && k.on && k.go.activeInHierarchy && k.go.tag == "MainCamera") return k;
				}
				return null;
			}
		}

		float Width { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float Height { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>Draws into targetTexture; nothing is rendered, so the image is the background colour.</summary>
		public void Render() { if (targetTexture != null) targetTexture.Fill(backgroundColor); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize;
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * Width / Height, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = orthographicSize;
			return new Vector3(l.x / (2f * h * Width / Height) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Width, v.y * Height, v.z); }
		/// <summary>Ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 s) { return new Ray { origin = ViewportToWorldPoint(new Vector3(s.x / Width, s.y / Height, nearClipPlane)) }; }
	}

	/// <summary>Base of the 2D colliders.</summary>
	public class Collider2D : Behaviour
	{
		/// <summary>True if the world point (z ignored) lies inside.</summary>
		internal virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	/// <summary>Box of size around the object's origin, in its local space.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		internal override bool OverlapPoint(Vector2 point)
		{
			Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Math.Abs(l.x) <= size.x / 2f && Math.Abs(l.y) <= size.y / 2f;
		}
	}

	/// <summary>What Physics2D.Raycast found.</summary>
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>2D queries over the enabled colliders of active objects.</summary>
	public static class Physics2D
	{
		/// <summary>The collider at the point: nearest the camera (lowest z), then the newest.</summary>
		static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			foreach (Component c in EngineHost.comps)
			{
				Collider2D k = c as Collider2D;
				if (k == null || k.destroyed || !k.on || !k.go.activeInHierarchy || !k.OverlapPoint(point)) continue;
				if (best == null || k.transform.position.z <= best.transform.position.z) best = k;
			}
			return best;
		}

		/// <summary>First collider along the ray (one containing the origin first), sampled in small steps up to 100 units.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			float len = direction.magnitude;
			for (float d = 0f; d <= (len == 0f ? 0f : 100f); d += 0.02f)
			{
				Collider2D k = OverlapPoint(len == 0f ? origin : origin + direction * (d / len));
				if (k != null) return new RaycastHit2D { collider = k };
			}
			return new RaycastHit2D();
		}
	}
}
