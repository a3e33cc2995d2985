// Engine stand-in: the player loop (EngineHost: scenes, frames, messages in engine order), Time, coroutines and timed calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Host side of the engine: scenes, prefabs and the frame loop.</summary>
	public static class EngineHost
	{
		/// <summary>Seconds of one frame (unscaled).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Where Debug and the engine print.</summary>
		public static Action<string> Log = Console.WriteLine;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		static List<GameObject> pending = new List<GameObject>();
		static int defer;
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly List<Action> sceneBuilds = new List<Action>();
		static readonly List<KeyValuePair<int, AsyncOperation>> loads = new List<KeyValuePair<int, AsyncOperation>>();

		/// <summary>Destroys every object, clears timers, input, loads and crash reports; loads prefs from that file (null: none).</summary>
		public static void Reset(string prefsPath)
		{
			loads.Clear();
			foreach (GameObject go in objects.ToArray()) if (go.tr.p == null) DestroyNow(go);
			objects.Clear(); comps.Clear(); pending.Clear(); doomed.Clear(); defer = 0;
			Coroutines.list.Clear(); Timers.list.Clear();
			Time.Reset(); Input.Reset(); CrashReport.RemoveAll();
			Application.loadedLevelName = ""; Application.quitRequested = false;
			PlayerPrefs.Load(prefsPath);
		}

		/// <summary>Adds a scene (build index = order of registration); a known name is replaced in place.</summary>
		public static void RegisterScene(string name, Action build)
		{
			int i = sceneNames.IndexOf(name);
			if (i >= 0) sceneBuilds[i] = build;
			else { sceneNames.Add(name); sceneBuilds.Add(build); }
		}
		internal static int SceneIndex(string name) { return sceneNames.IndexOf(name); }
		internal static AsyncOperation QueueLoad(int index, bool additive)
		{
			if (index < 0 || index >= sceneNames.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return new AsyncOperation(); }
			AsyncOperation op = new AsyncOperation { additive = additive };
			loads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}

		/// <summary>A root object that is an asset: never active, no messages, kept across loads; Instantiate makes scene copies.</summary>
		public static GameObject Prefab(string name) { GameObject go = new GameObject(name); go.assetRoot = true; return go; }
		/// <summary>Scene root objects (DontDestroyOnLoad ones too), not prefabs.</summary>
		public static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.tr.p == null && !g.assetRoot).ToArray(); }
		/// <summary>Every live scene object, in creation order.</summary>
		public static IEnumerable<GameObject> All() { return objects.Where(g => !g.destroyed && !g.tr.root.gameObject.assetRoot).ToArray(); }

		/// <summary>Steps frames until that much unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			for (double end = Time.unscaled + seconds - FrameTime * 0.001; Time.unscaled < end;) Step();
		}

		/// <summary>One frame: time, scene loads, Start, Update, coroutines and timers, LateUpdate, OnGUI, destroys, prefs.</summary>
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			DoLoads();
			for (int n = 0; n < 10 && StartAll(); n++) { }
			Call("Update");
			Coroutines.Run();
			Timers.Run();
			Call("LateUpdate");
			Call("OnGUI");
			DoDestroys();
			PlayerPrefs.Flush();
		}

		static void DoLoads()
		{
			for (int n = 0; n < 10 && loads.Count > 0; n++)
			{
				KeyValuePair<int, AsyncOperation> l = loads[0];
				loads.RemoveAt(0);
				if (!l.Value.additive)
					foreach (GameObject go in Roots()) if (!go.keep) DestroyNow(go);
				Application.loadedLevelName = sceneNames[l.Key];
				Build(sceneBuilds[l.Key]);
				l.Value.isDone = true;
			}
		}

		/// <summary>Runs an action with Awake/OnEnable held back, then gives them in creation order.</summary>
		internal static void Build(Action build)
		{
			defer++;
			try { build(); }
			catch (Exception e) { Messages.Report(e); }
			finally { defer--; Flush(); }
		}
		internal static void Hold() { defer++; }
		internal static void Release() { defer--; Flush(); }

		static void Flush()
		{
			if (defer > 0 || pending.Count == 0) return;
			List<GameObject> list = pending;
			pending = new List<GameObject>();
			list.Sort((a, b) => a.id.CompareTo(b.id));
			foreach (GameObject go in list) go.queued = false;
			foreach (GameObject go in list) if (!go.destroyed && go.activeInHierarchy) Wake(go);
		}

		/// <summary>Wakes the object now, or when the build in progress returns.</summary>
		static void WakeSoon(GameObject go)
		{
			if (defer == 0) Wake(go);
			else if (!go.queued) { go.queued = true; pending.Add(go); }
		}

		/// <summary>Awake (once) and OnEnable for the object's scripts.</summary>
		static void Wake(GameObject go)
		{
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.destroyed || !go.activeInHierarchy) continue;
				if (!m.awoken) { m.awoken = true; Messages.Send(m, "Awake"); }
				if (m.on && !m.destroyed && go.activeInHierarchy) Enable(m);
			}
		}

		static void Enable(MonoBehaviour m)
		{
			if (m.enabledNow) return;
			m.enabledNow = true;
			Messages.Send(m, "OnEnable");
		}

		static void Disable(MonoBehaviour m)
		{
			if (!m.enabledNow) return;
			m.enabledNow = false;
			Messages.Send(m, "OnDisable");
		}

		internal static void Register(GameObject go) { objects.Add(go); if (defer > 0) WakeSoon(go); }

		internal static void Added(Component c)
		{
			if (c.go.activeInHierarchy && (defer > 0 || c is MonoBehaviour)) WakeSoon(c.go);
		}

		/// <summary>After SetActive or a parent change: wakes or disables the subtree.</summary>
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			WakeSoon(go);
			foreach (Transform c in go.tr.children.ToArray()) if (c.gameObject.selfActive) Activate(c.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null) continue;
				Disable(m);
				m.StopAllCoroutines();
			}
			foreach (Transform c in go.tr.children.ToArray()) if (c.gameObject.selfActive) Deactivate(c.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || b.go == null || !b.go.activeInHierarchy) return;
			if (!b.on) Disable(m);
			else if (!m.awoken) WakeSoon(b.go);
			else Enable(m);
		}

		internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, double>(o, t > 0f ? Time.scaled + t : double.MinValue)); }

		static void DoDestroys()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (KeyValuePair<Object, double> d in doomed.ToArray())
					if (d.Value <= Time.scaled) { doomed.Remove(d); any = true; if (!d.Key.destroyed) DestroyNow(d.Key); }
			}
		}

		/// <summary>Destroys now: OnDisable and OnDestroy for the scripts, then the object and its children are gone.</summary>
		internal static void DestroyNow(Object o)
		{
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (o.destroyed || o.dying) return;
			o.dying = true;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				foreach (Component k in go.comps.ToArray()) Kill(k);
				foreach (Transform t in go.tr.children.ToArray()) DestroyNow(t.gameObject);
				if ((object)go.tr.p != null) go.tr.p.children.Remove(go.tr);
				go.tr.destroyed = go.destroyed = true;
				comps.Remove(go.tr);
				objects.Remove(go);
			}
			else if (c != null) { Kill(c); c.go.comps.Remove(c); }
			else o.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is Transform) return;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				Disable(m);
				if (m.awoken) Messages.Send(m, "OnDestroy");
				m.StopAllCoroutines();
				Timers.Cancel(m, null);
			}
			c.destroyed = true;
			comps.Remove(c);
		}

		/// <summary>Start once for every script that is awake, enabled and active; true if any ran.</summary>
		static bool StartAll()
		{
			bool any = false;
			foreach (Component c in comps.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.started || !m.awoken || !m.on || m.destroyed || !m.go.activeInHierarchy) continue;
				m.started = any = true;
				Messages.Send(m, "Start");
			}
			return any;
		}

		/// <summary>Sends a per-frame message to every started, enabled, active script; one enabled meanwhile waits for the next frame.</summary>
		static void Call(string msg)
		{
			foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().Where(Live).ToArray())
				if (Live(m)) Messages.Send(m, msg);
		}

		static bool Live(MonoBehaviour m) { return m.started && m.on && !m.destroyed && m.go.activeInHierarchy; }
	}

	/// <summary>Frame time: fixed steps of EngineHost.FrameTime, scaled by timeScale.</summary>
	public static class Time
	{
		internal static double scaled, unscaled;
		static float scale = 1f;
		public static float time { get { return (float)scaled; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Reset() { scaled = unscaled = 0; scale = 1f; frameCount = 0; deltaTime = unscaledDeltaTime = 0f; }
		/// <summary>A new frame: the clock moves on by one step.</summary>
		internal static void BeginFrame(float step) { unscaledDeltaTime = step; deltaTime = step * scale; scaled += deltaTime; unscaled += step; frameCount++; }
	}

	/// <summary>Base of the objects a coroutine can yield.</summary>
	public class YieldInstruction { }

	/// <summary>A running coroutine; yield it to wait for its end.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double until;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	/// <summary>Waits that many seconds of scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>A background operation (scene load, unload); done at the next frame start.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool additive;
		public bool isDone { get; internal set; }
	}

	/// <summary>Runs coroutines: each step until its next yield, then waits as the yielded value says.</summary>
	internal static class Coroutines
	{
		internal static readonly List<Coroutine> list = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			list.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in list.ToArray()) if (c.owner == (object)owner && !c.done && which(c)) { c.done = true; list.Remove(c); }
		}

		/// <summary>Resumes every coroutine whose wait is over.</summary>
		internal static void Run()
		{
			foreach (Coroutine c in list.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; list.Remove(c); continue; }
				if (Ready(c)) Advance(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			if (c.wait is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.scaled >= c.until;
			return Time.frameCount > c.waitFrame;
		}

		/// <summary>Steps the coroutine to its next wait; nested enumerators run inline.</summary>
		static void Advance(Coroutine c)
		{
			c.wait = null;
			while (!c.done)
			{
				IEnumerator e = c.stack.Peek();
				bool more = false;
				try { more = e.MoveNext(); }
				catch (Exception x) { Messages.Report(x); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				Coroutine sub = y as Coroutine;
				if (sub != null && sub.done) continue;
				if (sub != null) sub.waiters.Add(c);
				c.wait = y;
				c.waitFrame = Time.frameCount;
				if (y is WaitForSeconds) c.until = Time.scaled + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			list.Remove(c);
			foreach (Coroutine w in c.waiters) if (!w.done && w.wait == c) Advance(w);
		}
	}

	/// <summary>Invoke timers on scaled time.</summary>
	internal static class Timers
	{
		internal sealed class Entry { public MonoBehaviour owner; public string name; public double due; public bool gone; }
		internal static readonly List<Entry> list = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float time)
		{
			list.Add(new Entry { owner = owner, name = name, due = Time.scaled + Math.Max(0f, time) });
		}
		internal static void Cancel(MonoBehaviour owner, string name)
		{
			foreach (Entry e in list.ToArray()) if (e.owner == (object)owner && (name == null || e.name == name)) { e.gone = true; list.Remove(e); }
		}

		internal static void Run()
		{
			foreach (Entry e in list.ToArray())
			{
				if (e.gone || e.due > Time.scaled) continue;
				list.Remove(e);
				if (e.owner.destroyed) continue;
				if (!Messages.Call(e.owner, e.name, null)) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
			}
		}
	}
}
