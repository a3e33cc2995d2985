// Engine stand-in: Transform and RectTransform, the scene tree's place, turn and scale (with the UI layout rectangle).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation and scale in a parent/child hierarchy.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		/// <summary>Set whenever this transform or a parent changes; the game clears it.</summary>
		public bool hasChanged = true;

		internal Transform() { }
		/// <summary>Local position as stored (RectTransform derives it from its anchors).</summary>
		internal virtual Vector3 LP { get { return lp; } set { lp = value; } }
		internal void Changed() { hasChanged = true; foreach (Transform c in children) c.Changed(); }

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		/// <summary>Moves under a new parent, keeping the world place or the local values.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent != null && parent.IsChildOf(this)) { Debug.LogError("SetParent would make a loop"); return; }
			bool was = gameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (p != null) p.children.Remove(this);
			p = parent;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				ls = p == null ? ws : Div(ws, p.lossyScale);
			}
			Changed();
			EngineHost.ActiveChanged(gameObject, was);
		}

		public Vector3 localPosition { get { return LP; } set { LP = value; Changed(); } }
		public Vector3 position
		{
			get { return p == null ? LP : p.TransformPoint(LP); }
			set { LP = p == null ? value : p.InverseTransformPoint(value); Changed(); }
		}
		public Quaternion localRotation { get { return lr; } set { lr = value; Changed(); } }
		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; Changed(); }
		}
		public Vector3 localScale { get { return ls; } set { ls = value; Changed(); } }
		public Vector3 lossyScale { get { return p == null ? ls : Mul(p.lossyScale, ls); } }

		/// <summary>Turns by those Euler angles about the local axes.</summary>
		public void Rotate(float x, float y, float z) { localRotation = lr * Quaternion.Euler(x, y, z); }

		/// <summary>Local point to world space.</summary>
		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 l = LP + lr * Mul(ls, v);
			return p == null ? l : p.TransformPoint(l);
		}
		/// <summary>World point to local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = p == null ? v : p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(lr) * (l - LP), ls);
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.p) if (t == parent) return true; return false; }
		/// <summary>Child by name or by path "a/b" (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public int GetSiblingIndex() { return p != null ? p.children.IndexOf(this) : new List<GameObject>(EngineHost.Roots()).IndexOf(gameObject); }
		public void SetSiblingIndex(int index)
		{
			if (p == null) return;
			p.children.Remove(this);
			p.children.Insert(Mathf.Clamp(index, 0, p.children.Count), this);
		}
	}

	/// <summary>UI transform: a rectangle placed by anchors, pivot, anchoredPosition and sizeDelta inside the parent's rectangle.</summary>
	public sealed class RectTransform : Transform
	{
		Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), pv = new Vector2(0.5f, 0.5f), ap, sd = new Vector2(100f, 100f);

		internal RectTransform() { }
		Rect ParentRect { get { RectTransform r = p as RectTransform; return r != null ? r.rect : default(Rect); } }
		/// <summary>Where the anchors put the pivot, in the parent's local space.</summary>
		Vector2 AnchorRef
		{
			get
			{
				Rect r = ParentRect;
				return new Vector2(r.x + r.width * (amin.x + (amax.x - amin.x) * pv.x), r.y + r.height * (amin.y + (amax.y - amin.y) * pv.y));
			}
		}
		internal override Vector3 LP
		{
			get { Vector2 a = AnchorRef; return new Vector3(a.x + ap.x, a.y + ap.y, lp.z); }
			set { Vector2 a = AnchorRef; ap = new Vector2(value.x - a.x, value.y - a.y); lp = value; }
		}

		public Vector2 anchorMin { get { return amin; } set { amin = value; Changed(); } }
		public Vector2 anchorMax { get { return amax; } set { amax = value; Changed(); } }
		public Vector2 pivot { get { return pv; } set { pv = value; Changed(); } }
		public Vector2 anchoredPosition { get { return ap; } set { ap = value; Changed(); } }
		public Vector2 sizeDelta { get { return sd; } set { sd = value; Changed(); } }
		/// <summary>The rectangle in local space: size from sizeDelta plus the anchors' share of the parent.</summary>
		public Rect rect
		{
			get
			{
				Rect r = ParentRect;
				float w = sd.x + (amax.x - amin.x) * r.width, h = sd.y + (amax.y - amin.y) * r.height;
				return new Rect(-pv.x * w, -pv.y * h, w, h);
			}
		}
		public Vector2 offsetMin
		{
			get { return new Vector2(ap.x - sd.x * pv.x, ap.y - sd.y * pv.y); }
			set
			{
				Vector2 o = value - offsetMin;
				sd -= o;
				ap += new Vector2(o.x * (1f - pv.x), o.y * (1f - pv.y));
				Changed();
			}
		}
		public Vector2 offsetMax
		{
			get { return new Vector2(ap.x + sd.x * (1f - pv.x), ap.y + sd.y * (1f - pv.y)); }
			set
			{
				Vector2 o = value - offsetMax;
				sd += o;
				ap += new Vector2(o.x * pv.x, o.y * pv.y);
				Changed();
			}
		}
	}
}
