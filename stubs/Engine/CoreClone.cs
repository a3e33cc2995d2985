// Engine stand-in: Instantiate, copying a whole object tree and its components' serialized fields as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Deep copy of a GameObject tree; references inside the tree point at the copies.</summary>
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null) { Object o = original.ShallowClone(); o.name = original.name + "(Clone)"; return o; }
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineHost.Hold();
			try
			{
				GameObject root = Tree(src, null, map);
				foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, kv.Key.GetType(), map, 0);
				root.name = src.name + "(Clone)";
				root.tr.position = place ? pos : src.tr.position;
				root.tr.rotation = place ? rot : src.tr.rotation;
			}
			finally { EngineHost.Release(); }
			return (Object)map[original];
		}

		/// <summary>Makes the copy of one object (and, recursively, its children) with fresh components.</summary>
		static GameObject Tree(GameObject src, GameObject parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag };
			go.selfActive = src.selfActive;
			Transform s = src.tr, t = go.tr;
			RectTransform sr = s as RectTransform;
			if (sr != null)
			{
				RectTransform r = go.MakeRect();
				r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta; r.anchoredPosition = sr.anchoredPosition;
				t = r;
			}
			if (parent != null) { t.p = parent.tr; parent.tr.children.Add(t); }
			if (sr == null) t.lp = s.lp; else t.lp.z = s.lp.z;
			t.lr = s.lr; t.ls = s.ls;
			map[src] = go; map[s] = t;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				if (n is Behaviour) ((Behaviour)n).on = ((Behaviour)c).on;
				map[c] = n;
			}
			foreach (Transform c in s.children) Tree(c.gameObject, go, map);
			return go;
		}

		/// <summary>Copies fields from type down to the engine's base classes: on a component every field an engine type declares
		/// (as a shallow copy would), else the serialized ones.</summary>
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool all = depth == 0 && t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (all || Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map, depth));
			}
		}

		/// <summary>The engine's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a type it can store.</summary>
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return Storable(f.FieldType, true);
		}

		static bool Storable(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowList && t.GetArrayRank() == 1 && Storable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowList && Storable(t.GetGenericArguments()[0], false);
			if (t.Assembly == engine && t.IsValueType) return true;
			return DataClass(t);
		}

		/// <summary>A plain [Serializable] class or struct of the game or the engine (deep-copied).</summary>
		static bool DataClass(Type t)
		{
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>Copy of one value: tree objects remapped, arrays and lists copied, [Serializable] data deep-copied, anything else shared.</summary>
		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(Copy(o, map, depth + 1));
				return n;
			}
			if (t.Assembly == engine && t.IsValueType || !DataClass(t)) return v;
			object c = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			CopyFields(v, c, t, map, depth + 1);
			return c;
		}
	}
}
