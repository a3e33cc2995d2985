// Engine stand-in: UnityEngine.UI components and Canvas (state and layout only; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>Root of a UI tree.</summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of drawn UI elements.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public virtual void SetMaterialDirty() { }
	}

	/// <summary>Label.</summary>
	public class Text : Graphic
	{
		public string text = "";
	}

	/// <summary>Sprite image.</summary>
	public class Image : Graphic
	{
		public Sprite sprite;
		Sprite m_OverrideSprite;
		/// <summary>Sprite shown: the override when set, else sprite.</summary>
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
	}

	/// <summary>Texture image.</summary>
	public class RawImage : Graphic
	{
		public Texture texture;
	}

	/// <summary>Clips children to its rect.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour { }

	/// <summary>Base of interactive UI elements.</summary>
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>Clickable button; the host clicks it with Press().</summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>Invokes onClick when active, enabled and interactable.</summary>
		public void Press()
		{
			if (!IsActive() || !interactable) return;
			onClick.Invoke();
		}
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	/// <summary>Slider (src only holds it).</summary>
	public class Slider : Selectable { }

	/// <summary>Scrolls its content (a child) inside its own rectangle, with inertia and elastic bounds.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content;
		public bool horizontal = true;
		public float elasticity = 0.1f;
		public Vector2 velocity;
		Vector3 m_PrevPos = new Vector3(float.NaN, 0f, 0f);
		Rect m_PrevContent, m_PrevView;
		/// <summary>Raised in LateUpdate when the content moved (also once at the first frame).</summary>
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Rect View { get { return ((RectTransform)transform).rect; } }
		/// <summary>Content bounds in the view's space, at least as big as the view.</summary>
		Rect ContentIn(Rect v)
		{
			Rect r = content.rect;
			Vector3 p = content.localPosition, s = content.localScale;
			Rect c = new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
			if (c.width < v.width) { c.x -= (v.width - c.width) * (content.pivot.x - 0.5f) + (v.width - c.width) / 2f; c.width = v.width; }
			if (c.height < v.height) { c.y -= (v.height - c.height) * (content.pivot.y - 0.5f) + (v.height - c.height) / 2f; c.height = v.height; }
			return c;
		}
		float GetNormalized(int axis)
		{
			Rect v = View, c = ContentIn(v);
			float vMin = axis == 0 ? v.xMin : v.yMin, cMin = axis == 0 ? c.xMin : c.yMin, vs = v.size[axis], cs = c.size[axis];
			if (cs <= vs) return vMin > cMin ? 1f : 0f;
			return (vMin - cMin) / (cs - vs);
		}
		void SetNormalized(float value, int axis)
		{
			Rect v = View, c = ContentIn(v);
			float hidden = c.size[axis] - v.size[axis];
			float newMin = (axis == 0 ? v.xMin : v.yMin) - value * hidden;
			Vector3 p = content.localPosition;
			float np = p[axis] + newMin - (axis == 0 ? c.xMin : c.yMin);
			if (Mathf.Abs(p[axis] - np) > 0.01f) { p[axis] = np; content.localPosition = p; Vector2 vel = velocity; vel[axis] = 0f; velocity = vel; }
		}
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
		public Vector2 normalizedPosition { get { return new Vector2(GetNormalized(0), GetNormalized(1)); } set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); } }
		/// <summary>How far the content lies outside the view.</summary>
		Vector2 Offset()
		{
			Vector2 o = Vector2.zero;
			Rect v = View, c = ContentIn(v);
			if (horizontal) { if (c.xMin > v.xMin) o.x = v.xMin - c.xMin; else if (c.xMax < v.xMax) o.x = v.xMax - c.xMax; }
			if (c.yMax < v.yMax) o.y = v.yMax - c.yMax; else if (c.yMin > v.yMin) o.y = v.yMin - c.yMin;
			return o;
		}
		protected virtual void LateUpdate()
		{
			if (content == null) return;
			float dt = Time.unscaledDeltaTime;
			Vector2 offset = Offset();
			if (dt > 0f && (offset != Vector2.zero || velocity != Vector2.zero))
			{
				Vector2 pos = content.localPosition, start = pos, vel = velocity;
				for (int axis = 0; axis < 2; axis++)
				{
					if (offset[axis] != 0f)
					{
						float speed = vel[axis];
						pos[axis] = Mathf.SmoothDamp(pos[axis], pos[axis] + offset[axis], ref speed, elasticity, Mathf.Infinity, dt);
						vel[axis] = speed;
					}
					else
					{
						vel[axis] *= Mathf.Pow(0.135f, dt);
						if (Mathf.Abs(vel[axis]) < 1f) vel[axis] = 0f;
						pos[axis] += vel[axis] * dt;
					}
				}
				if (!horizontal) { pos.x = start.x; vel.x = 0f; }
				velocity = vel;
				if (pos != start) content.localPosition = new Vector3(pos.x, pos.y, content.localPosition.z);
			}
			Rect view = View, cont = ContentIn(view);
			if (content.localPosition != m_PrevPos || view != m_PrevView || cont != m_PrevContent)
			{
				m_PrevPos = content.localPosition; m_PrevView = view; m_PrevContent = cont;
				onValueChanged.Invoke(normalizedPosition);
			}
		}
	}

	/// <summary>Lays active children out in a grid of cellSize from the top-left corner.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UIBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Constraint constraint;
		public int constraintCount = 2;
		protected virtual void LateUpdate()
		{
			RectTransform rt = transform as RectTransform;
			if (rt == null) return;
			Rect r = rt.rect;
			int cols = Mathf.Max(1, constraint == Constraint.FixedColumnCount ? constraintCount : Mathf.FloorToInt((r.width + 0.001f) / cellSize.x));
			int i = 0;
			foreach (Transform t in transform)
			{
				RectTransform c = t as RectTransform;
				if (c == null || !t.gameObject.activeSelf) continue;
				c.anchorMin = c.anchorMax = new Vector2(0f, 1f);
				c.sizeDelta = cellSize;
				float x = r.xMin + (i % cols) * cellSize.x + c.pivot.x * cellSize.x;
				float y = r.yMax - (i / cols) * cellSize.y - (1f - c.pivot.y) * cellSize.y;
				c.localPosition = new Vector3(x, y, c.localPosition.z);
				i++;
			}
		}
	}

	/// <summary>Sizes a layout child (-1 = unset).</summary>
	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1f, minHeight = -1f, preferredWidth = -1f, preferredHeight = -1f;
	}

	/// <summary>The reference resolution the UI was laid out for (the host gives each canvas the screen's size).</summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
