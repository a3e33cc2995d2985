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
		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	/// <summary>Log printed through EngineHost.Log.</summary>
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	/// <summary>Exceptions the frame loop caught (EngineHost calls Add).</summary>
	public sealed class CrashReport
	{
		static readonly List<CrashReport> list = new List<CrashReport>();
		public readonly DateTime time;
		public readonly string text;
		CrashReport(DateTime time, string text) { this.time = time; this.text = text; }
		public static CrashReport[] reports { get { return list.ToArray(); } }
		public static void Add(Exception e) { list.Add(new CrashReport(DateTime.Now, e.ToString())); }
		public static void RemoveAll() { list.Clear(); }
		public void Remove() { list.Remove(this); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

	/// <summary>Immediate-mode GUI state (no rendering).</summary>
	public static class GUI
	{
		public static Color color = Color.white;
	}

	/// <summary>Automatic-layout GUI (no rendering); the host clicks a button with Click.</summary>
	public static class GUILayout
	{
		static string s_Click;
		static int s_Skip, s_Frame;
		/// <summary>Host: the index-th Button with this text, in this or the next frame's OnGUI, returns true once.</summary>
		public static void Click(string text, int index = 0) { s_Click = text; s_Skip = index; s_Frame = Time.frameCount; }
		public static void Label(string text) { }
		public static bool Button(string text)
		{
			if (s_Click == null || text != s_Click || Time.frameCount - s_Frame > 1 || s_Skip-- > 0) return false;
			s_Click = null;
			return true;
		}
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Listener list without arguments.</summary>
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}

	/// <summary>Listener list with one argument.</summary>
	[Serializable]
	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Data of a UI event.</summary>
	public class BaseEventData { }

	/// <summary>Base of UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.Assertions
{
	/// <summary>Placeholder: src only imports this namespace.</summary>
	public static class AssertionsPlaceholder { }
}
