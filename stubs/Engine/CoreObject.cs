// Engine stand-in: the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour) with its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	/// <summary>Base of everything the engine owns; == null is true once destroyed.</summary>
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed, dying;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { Object b = o as Object; return ReferenceEquals(this, o) || (o == null || b != null) && this == b; }
		public override int GetHashCode() { return id; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Destroys at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!Dead(obj)) EngineHost.DestroyNow(obj); }
		/// <summary>Keeps a root object (or a component's root object) alive across scene loads; others are left alone.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (!Dead(go) && go.tr.p == null) go.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		internal Object ShallowClone() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyed = false; return o; }

		/// <summary>Live objects of a type on active scene objects (disabled components included).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (Component c in EngineHost.comps) if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) found.Add(c);
			Object[] a = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(a);
			return a;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	/// <summary>A node of the scene tree: a Transform, components and an active flag.</summary>
	public sealed class GameObject : Object
	{
		internal Transform tr;
		internal readonly List<Component> comps = new List<Component>();
		internal bool selfActive = true, assetRoot, keep, queued;
		public string tag = "Untagged";

		public GameObject(string name) { this.name = name; tr = new Transform(); Attach(tr); EngineHost.Register(this); }
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (tr.parent == null ? !assetRoot : tr.parent.gameObject.activeInHierarchy); } }

		/// <summary>Sets the own active flag; runs OnEnable/OnDisable (and Awake) down the tree.</summary>
		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed) return;
			bool was = activeInHierarchy;
			selfActive = value;
			EngineHost.ActiveChanged(this, was);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); EngineHost.comps.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>Adds a component (RequireComponent types first); Awake/OnEnable run now on an active object.</summary>
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) return MakeRect();
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (FieldInfo f in a.GetType().GetFields())
				{
					Type need = f.GetValue(a) as Type;
					if (need != null && GetComponent(need) == null) AddComponent(need);
				}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}

		/// <summary>Swaps the plain Transform for a RectTransform, keeping parent, children and place.</summary>
		internal RectTransform MakeRect()
		{
			RectTransform rt = tr as RectTransform;
			if (rt != null) return rt;
			rt = new RectTransform();
			Transform old = tr;
			rt.go = this;
			rt.p = old.p;
			if (old.p != null) old.p.children[old.p.children.IndexOf(old)] = rt;
			foreach (Transform c in old.children) { c.p = rt; rt.children.Add(c); }
			rt.lr = old.lr; rt.ls = old.ls;
			rt.LP = old.lp;
			comps[comps.IndexOf(old)] = rt;
			int i = EngineHost.comps.IndexOf(old);
			EngineHost.comps[i] = rt;
			old.destroyed = true;
			tr = rt;
			return rt;
		}

		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return Collect<T>(false, 0).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { List<T> l = Collect<T>(includeInactive, 1); return l.Count > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(includeInactive, 1).ToArray(); }

		public T GetComponentInParent<T>() { List<T> l = Collect<T>(false, 2); return l.Count > 0 ? l[0] : default(T); }

		/// <summary>Components of T: mode 0 this object, 1 this and descendants (depth first), 2 this and ancestors.</summary>
		internal List<T> Collect<T>(bool includeInactive, int mode)
		{
			List<T> list = new List<T>();
			if (mode == 2) { for (Transform t = tr; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) t.gameObject.AddOwn(list); }
			else if (mode == 0 || includeInactive || activeInHierarchy) Walk(list, includeInactive, mode == 1);
			return list;
		}
		void AddOwn<T>(List<T> list) { foreach (Component c in comps) if (c is T) list.Add((T)(object)c); }
		void Walk<T>(List<T> list, bool includeInactive, bool deep)
		{
			AddOwn(list);
			if (deep) foreach (Transform c in tr.children) if (includeInactive || c.gameObject.selfActive) c.gameObject.Walk(list, includeInactive, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>Calls the named method (any visibility) on every MonoBehaviour of this object; inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in comps.ToArray()) if (c is MonoBehaviour && !c.destroyed) Messages.Call((MonoBehaviour)c, methodName, value);
		}

		/// <summary>Active scene object by name, or by path "A/B/C" (a leading '/' means from a root).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.All())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.tr;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
	}

	/// <summary>A part attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return (object)go != null ? go.tr : null; } }
		public override string name { get { return (object)go != null ? go.name : base.name; } set { if ((object)go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		internal bool on = true;
		/// <summary>Switching runs OnEnable/OnDisable when the object is active.</summary>
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; EngineHost.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}

	/// <summary>Scripted component: gets the engine's messages, runs coroutines and timed calls.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledNow;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>Starts the named IEnumerator method (any visibility, none or one argument).</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return Coroutines.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		/// <summary>Calls the named method after time seconds (scaled time).</summary>
		public void Invoke(string methodName, float time) { Timers.Add(this, methodName, time); }
		public void CancelInvoke(string methodName) { Timers.Cancel(this, methodName); }
	}

	/// <summary>Reflection over the engine messages and named methods, cached per type.</summary>
	internal static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>Instance methods of that name, most derived declaration first, stopping at MonoBehaviour.</summary>
		static MethodInfo[] All(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> d;
			if (!cache.TryGetValue(type, out d)) cache[type] = d = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] r;
			if (d.TryGetValue(name, out r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length)) l.Add(m);
			return d[name] = l.ToArray();
		}

		/// <summary>The message method with no parameter (null when the type has none).</summary>
		internal static MethodInfo Msg(Type type, string name)
		{
			foreach (MethodInfo m in All(type, name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		/// <summary>Best overload for a call with that value (one parameter taking it, else none).</summary>
		internal static MethodInfo Find(Type type, string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in All(type, name))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			return value != null ? one ?? none : none ?? one;
		}

		/// <summary>Calls a method by name; false when there is none.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, value);
			if (m != null) Run(target, m, value);
			return m != null;
		}

		/// <summary>Runs an engine message (Awake, Update...) if the type has it.</summary>
		internal static void Send(MonoBehaviour target, string name)
		{
			MethodInfo m = Msg(target.GetType(), name);
			if (m != null) Run(target, m, null);
		}

		/// <summary>Invokes the method (an IEnumerator it returns runs as a coroutine); exceptions are logged and reported.</summary>
		static void Run(MonoBehaviour target, MethodInfo m, object value)
		{
			object r = null;
			try { r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (Exception e) { Report(e); }
			IEnumerator co = r as IEnumerator;
			if (co != null) Coroutines.Start(target, co, m.Name);
		}

		internal static void Report(Exception e)
		{
			Debug.LogError(e);
			CrashReport.Add(e);
		}
	}
}
