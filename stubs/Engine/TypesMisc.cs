// Engine stand-in: Random, Debug, CrashReport, attributes, GUI/GUILayout, UnityEngine.Events, .EventSystems and .Assertions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Random numbers over a System.Random the host can seed (InitState).</summary>
	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int seed { set { InitState(value); } }
		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	/// <summary>Log printed through EngineHost.Log.</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { LogError(e); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Exceptions the frame loop caught (EngineHost calls Add).</summary>
	public sealed class CrashReport
	{
		static readonly List<CrashReport> list = new List<CrashReport>();
		public readonly DateTime time;
		public readonly string text;
		CrashReport(DateTime time, string text) { this.time = time; this.text = text; }
		public static CrashReport[] reports { get { lock (list) return list.ToArray(); } }
		public static CrashReport lastReport { get { lock (list) return list.Count > 0 ? list[list.Count - 1] : null; } }
		public static void Add(Exception e) { lock (list) list.Add(new CrashReport(DateTime.Now, e.ToString())); }
		public static void RemoveAll() { lock (list) list.Clear(); }
		public void Remove() { lock (list) list.Remove(this); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
	public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }

	/// <summary>Immediate-mode GUI state (no rendering).</summary>
	public static class GUI
	{
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void Box(Rect position, string text) { }
	}

	/// <summary>Option made by GUILayout.Width/Height.</summary>
	public sealed class GUILayoutOption { }

	/// <summary>Automatic-layout GUI (no rendering); the host clicks a button with Click.</summary>
	public static class GUILayout
	{
		static string s_Click;
		static int s_Skip, s_Frame;
		/// <summary>Host: the index-th Button with this text, in this or the next frame's OnGUI, returns true once.</summary>
		public static void Click(string text, int index = 0) { s_Click = text; s_Skip = index; s_Frame = Time.frameCount; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			if (s_Click == null || text != s_Click || Time.frameCount - s_Frame > 1 || s_Skip-- > 0) return false;
			s_Click = null;
			return true;
		}
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	/// <summary>Text placement within its rectangle.</summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>Listener list without arguments.</summary>
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public int GetPersistentEventCount() { return 0; }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	/// <summary>Listener list with one argument.</summary>
	[Serializable]
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Data of a UI event.</summary>
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
		public GameObject selectedObject;
		public bool used { get; private set; }
		public void Use() { used = true; }
	}

	/// <summary>Pointer (mouse/touch) event data.</summary>
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position, delta;
		public InputButton button;
		public int clickCount;
	}

	/// <summary>Base of UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>The scene's UI event system.</summary>
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		protected virtual void OnEnable() { current = this; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}

namespace UnityEngine.Assertions
{
	/// <summary>Thrown when an Assert fails.</summary>
	public class AssertionException : Exception { public AssertionException(string message) : base(message) { } }

	/// <summary>Checks that throw AssertionException on failure.</summary>
	public static class Assert
	{
		static void Check(bool ok, string what, string message) { if (!ok) throw new AssertionException(what + (message != null ? "\n" + message : "")); }
		public static void IsTrue(bool condition, string message = null) { Check(condition, "Value was False", message); }
		public static void IsFalse(bool condition, string message = null) { Check(!condition, "Value was True", message); }
		public static void IsNull(object value, string message = null) { Check(value == null || (value is Object && !(Object)value), "Value was not Null", message); }
		public static void IsNotNull(object value, string message = null) { Check(value != null && !(value is Object && !(Object)value), "Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual, string message = null) { Check(EqualityComparer<T>.Default.Equals(expected, actual), "Values are not equal. Expected: " + expected + " == " + actual, message); }
		public static void AreNotEqual<T>(T expected, T actual, string message = null) { Check(!EqualityComparer<T>.Default.Equals(expected, actual), "Values are equal. Expected: " + expected + " != " + actual, message); }
	}
}
