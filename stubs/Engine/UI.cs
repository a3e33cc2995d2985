// Engine stand-in: UnityEngine.UI components and Canvas (state and layout only; nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	/// <summary>Root of a UI tree; CanvasScaler sets its scaleFactor.</summary>
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public float scaleFactor = 1f, referencePixelsPerUnit = 100f, planeDistance = 100f;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		public bool overrideSorting, pixelPerfect;
		public Camera worldCamera;
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Base of drawn UI elements.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_Default;
		public static Material defaultGraphicMaterial { get { return s_Default ?? (s_Default = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); } }
		protected Material m_Material;
		public Color color = Color.white;
		public bool raycastTarget = true;
		public virtual Material material { get { return m_Material ?? defaultGraphicMaterial; } set { m_Material = value; } }
		public virtual Texture mainTexture { get { return null; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual void SetAllDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetNativeSize() { }
	}

	/// <summary>Graphic that a Mask can clip.</summary>
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	/// <summary>Label.</summary>
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
		public bool supportRichText = true, resizeTextForBestFit;
	}

	/// <summary>Sprite image (simple, sliced, tiled or filled).</summary>
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		Sprite m_OverrideSprite;
		float m_FillAmount = 1f;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public int fillOrigin;
		public bool fillClockwise = true, fillCenter = true, preserveAspect;
		/// <summary>Sprite shown: the override when set, else sprite.</summary>
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public override Texture mainTexture { get { Sprite s = overrideSprite; return s != null ? s.texture : null; } }
		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s != null && rectTransform != null) { rectTransform.anchorMax = rectTransform.anchorMin; rectTransform.sizeDelta = s.rect.size; }
		}
	}

	/// <summary>Texture image.</summary>
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
		public override Texture mainTexture { get { return texture; } }
	}

	/// <summary>Clips children to its rect.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	/// <summary>Base of interactive UI elements.</summary>
	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public Transition transition = Transition.ColorTint;
		public Graphic targetGraphic;
		public bool interactable = true;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public virtual bool IsInteractable() { return interactable; }
	}

	/// <summary>Clickable button; the host clicks it with Press().</summary>
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>Invokes onClick when active, enabled and interactable.</summary>
		public void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData == null || eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	/// <summary>Value between minValue and maxValue.</summary>
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public RectTransform fillRect, handleRect;
		public float minValue, maxValue = 1f;
		public bool wholeNumbers;
		float m_Value;
		/// <summary>Clamped (rounded with wholeNumbers); a change invokes onValueChanged.</summary>
		public float value
		{
			get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	/// <summary>Scrolls its content inside its viewport (content a child of the view), with inertia and elastic bounds.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
		public Vector2 velocity;
		Vector3 m_PrevPos = new Vector3(float.NaN, 0f, 0f);
		Rect m_PrevContent, m_PrevView;
		/// <summary>Raised in LateUpdate when the content moved (also once at the first frame).</summary>
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		RectTransform ViewRT { get { return viewport != null ? viewport : transform as RectTransform; } }
		Rect View { get { return ViewRT.rect; } }
		/// <summary>Content bounds in the view's space, at least as big as the view.</summary>
		Rect ContentIn(Rect v, Vector2 delta)
		{
			Rect r = content.rect;
			Vector3 p = content.localPosition, s = content.localScale;
			Rect c = new Rect(p.x + delta.x + r.x * s.x, p.y + delta.y + r.y * s.y, r.width * s.x, r.height * s.y);
			if (c.width < v.width) { c.x -= (v.width - c.width) * (content.pivot.x - 0.5f) + (v.width - c.width) / 2f; c.width = v.width; }
			if (c.height < v.height) { c.y -= (v.height - c.height) * (content.pivot.y - 0.5f) + (v.height - c.height) / 2f; c.height = v.height; }
			return c;
		}
		float GetNormalized(int axis)
		{
			Rect v = View, c = ContentIn(v, Vector2.zero);
			float vMin = axis == 0 ? v.xMin : v.yMin, cMin = axis == 0 ? c.xMin : c.yMin, vs = v.size[axis], cs = c.size[axis];
			if (cs <= vs) return vMin > cMin ? 1f : 0f;
			return (vMin - cMin) / (cs - vs);
		}
		void SetNormalized(float value, int axis)
		{
			Rect v = View, c = ContentIn(v, Vector2.zero);
			float hidden = c.size[axis] - v.size[axis];
			float newMin = (axis == 0 ? v.xMin : v.yMin) - value * hidden;
			Vector3 p = content.localPosition;
			float np = p[axis] + newMin - (axis == 0 ? c.xMin : c.yMin);
			if (Mathf.Abs(p[axis] - np) > 0.01f) { p[axis] = np; content.localPosition = p; Vector2 vel = velocity; vel[axis] = 0f; velocity = vel; }
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
		public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); } }
		public void StopMovement() { velocity = Vector2.zero; }
		/// <summary>How far the content (moved by delta) lies outside the view.</summary>
		Vector2 Offset(Vector2 delta)
		{
			Vector2 o = Vector2.zero;
			if (movementType == MovementType.Unrestricted) return o;
			Rect v = View, c = ContentIn(v, delta);
			if (horizontal) { if (c.xMin > v.xMin) o.x = v.xMin - c.xMin; else if (c.xMax < v.xMax) o.x = v.xMax - c.xMax; }
			if (vertical) { if (c.yMax < v.yMax) o.y = v.yMax - c.yMax; else if (c.yMin > v.yMin) o.y = v.yMin - c.yMin; }
			return o;
		}
		protected virtual void LateUpdate()
		{
			if (content == null || ViewRT == null) return;
			float dt = Time.unscaledDeltaTime;
			Vector2 offset = Offset(Vector2.zero);
			if (dt > 0f && (offset != Vector2.zero || velocity != Vector2.zero))
			{
				Vector2 pos = content.localPosition, start = pos, vel = velocity;
				for (int axis = 0; axis < 2; axis++)
				{
					if (movementType == MovementType.Elastic && offset[axis] != 0f)
					{
						float speed = vel[axis];
						pos[axis] = Mathf.SmoothDamp(pos[axis], pos[axis] + offset[axis], ref speed, elasticity, Mathf.Infinity, dt);
						vel[axis] = speed;
					}
					else if (inertia)
					{
						vel[axis] *= Mathf.Pow(decelerationRate, dt);
						if (Mathf.Abs(vel[axis]) < 1f) vel[axis] = 0f;
						pos[axis] += vel[axis] * dt;
					}
					else vel[axis] = 0f;
				}
				if (!horizontal) { pos.x = start.x; vel.x = 0f; }
				if (!vertical) { pos.y = start.y; vel.y = 0f; }
				velocity = vel;
				if (movementType == MovementType.Clamped) pos += Offset(pos - start);
				if (pos != start) content.localPosition = new Vector3(pos.x, pos.y, content.localPosition.z);
			}
			Rect view = View, cont = ContentIn(view, Vector2.zero);
			if (content.localPosition != m_PrevPos || view != m_PrevView || cont != m_PrevContent)
			{
				m_PrevPos = content.localPosition; m_PrevView = view; m_PrevContent = cont;
				onValueChanged.Invoke(normalizedPosition);
			}
		}
	}

	/// <summary>Base of layout groups.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		public TextAnchor childAlignment;
	}

	/// <summary>Lays active children out in a grid of cellSize from the top-left corner.</summary>
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f), spacing;
		public Constraint constraint;
		public int constraintCount = 2;
		protected virtual void LateUpdate()
		{
			RectTransform rt = transform as RectTransform;
			if (rt == null) return;
			Rect r = rt.rect;
			int n = 0;
			foreach (Transform t in transform) if (t.gameObject.activeSelf && t is RectTransform) n++;
			int cols = constraint == Constraint.FixedColumnCount ? constraintCount
				: constraint == Constraint.FixedRowCount ? Mathf.CeilToInt(n / (float)Mathf.Max(1, constraintCount))
				: Mathf.FloorToInt((r.width + spacing.x + 0.001f) / (cellSize.x + spacing.x));
			cols = Mathf.Max(1, cols);
			int i = 0;
			foreach (Transform t in transform)
			{
				RectTransform c = t as RectTransform;
				if (c == null || !t.gameObject.activeSelf) continue;
				LayoutElement le = t.GetComponent<LayoutElement>();
				if (le != null && le.ignoreLayout) continue;
				c.anchorMin = c.anchorMax = new Vector2(0f, 1f);
				c.sizeDelta = cellSize;
				float x = r.xMin + (i % cols) * (cellSize.x + spacing.x) + c.pivot.x * cellSize.x;
				float y = r.yMax - (i / cols) * (cellSize.y + spacing.y) - (1f - c.pivot.y) * cellSize.y;
				c.localPosition = new Vector3(x, y, c.localPosition.z);
				i++;
			}
		}
	}

	/// <summary>Sizes a layout group child (-1 = unset).</summary>
	public class LayoutElement : UIBehaviour
	{
		public bool ignoreLayout;
		public float minWidth = -1f, minHeight = -1f, preferredWidth = -1f, preferredHeight = -1f, flexibleWidth = -1f, flexibleHeight = -1f;
	}

	/// <summary>Sets its Canvas's scaleFactor (and a root canvas's size) from the screen size.</summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode;
		public ScreenMatchMode screenMatchMode;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight, scaleFactor = 1f, referencePixelsPerUnit = 100f;
		protected virtual void Update()
		{
			Canvas canvas = GetComponent<Canvas>();
			if (canvas == null || !canvas.isRootCanvas) return;
			float s = scaleFactor;
			if (uiScaleMode == ScaleMode.ScaleWithScreenSize)
			{
				float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
				s = screenMatchMode == ScreenMatchMode.Expand ? Mathf.Min(w, h) : screenMatchMode == ScreenMatchMode.Shrink ? Mathf.Max(w, h)
					: Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight));
			}
			canvas.scaleFactor = s;
			canvas.referencePixelsPerUnit = referencePixelsPerUnit;
			RectTransform rt = transform as RectTransform;
			Vector2 size = new Vector2(Screen.width / s, Screen.height / s);
			if (rt != null && canvas.renderMode != RenderMode.WorldSpace && rt.sizeDelta != size) rt.sizeDelta = size;
		}
	}
}
