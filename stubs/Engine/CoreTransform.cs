// Engine stand-in: Transform and RectTransform, the scene tree's place, turn and scale (with the UI layout rectangle).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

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
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * new Vector3(1f, 0f, 0f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		/// <summary>Local point to world space.</summary>
		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 l = LP + lr * Mul(ls, v);
			return p == null ? l : p.TransformPoint(l);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		/// <summary>World point to local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = p == null ? v : p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(lr) * (l - LP), ls);
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
		public Vector3 InverseTransformDirection(Vector3 v) { return Quaternion.Inverse(rotation) * v; }
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }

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
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null, true); }

		public int GetSiblingIndex() { return p != null ? p.children.IndexOf(this) : new List<GameObject>(EngineHost.Roots()).IndexOf(gameObject); }
		public void SetSiblingIndex(int index)
		{
			if (p == null) return;
			p.children.Remove(this);
			p.children.Insert(Mathf.Clamp(index, 0, p.children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	/// <summary>UI transform: a rectangle placed by anchors, pivot, anchoredPosition and sizeDelta inside the parent's rectangle.</summary>
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }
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
		public Vector3 anchoredPosition3D { get { return new Vector3(ap.x, ap.y, lp.z); } set { ap = value; lp.z = value.z; Changed(); } }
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
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect r = ParentRect;
			if (axis == Axis.Horizontal) sd.x = size - (amax.x - amin.x) * r.width;
			else sd.y = size - (amax.y - amin.y) * r.height;
			Changed();
		}
		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0f);
			corners[1] = new Vector3(r.xMin, r.yMax, 0f);
			corners[2] = new Vector3(r.xMax, r.yMax, 0f);
			corners[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}
	}
}
