// Stand-in for the Unity engine: Object.Instantiate. It clones a whole hierarchy, copies each script's
// serialized fields (public ones, of types the engine serializes) and each engine
// component's state, and points references that lead inside the original at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject dst = CloneTree(src.transform, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			dst.name = src.name + "(Clone)";
			dst.transform.localPosition = src.transform.position;
			dst.transform.localRotation = src.transform.rotation;
			Engine.Instantiated(dst);
			return (Object)map[original];
		}

		static GameObject CloneTree(Transform src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.gameObject.name);
			go.layer = src.gameObject.layer;
			go.tag = src.gameObject.tag;
			go.activeSelf = src.gameObject.activeSelf;
			map[src.gameObject] = go;
			map[src] = go.transform;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.children)
			{
				Transform t = CloneTree(child, map).transform;
				t.parent = go.transform;
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform)
			{
				Transform s = (Transform)src, d = (Transform)dst;
				d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
				return;
			}
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (engine ? !f.IsDefined(typeof(NonSerializedAttribute)) : Serialized(f))
						f.SetValue(dst, Copy(f.GetValue(src), map));
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static bool Serialized(FieldInfo f)
		{
			// Only public fields count, so a private field marked SerializeField is not copied,
			// while Unity serializes and copies it.
			return f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && SerializedType(f.FieldType);
		}

		static bool SerializedType(Type t)
		{
			if (t.IsArray) return SerializedType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedType(t.GetGenericArguments()[0]);
			// Any struct and any class marked Serializable, framework ones such as Dictionary
			// included, is copied here. Unity skips dictionaries and custom structs without
			// Serializable.
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0);
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
			if (v is Array)
			{
				Array a = (Array)v, r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) r.Add(Copy(e, map));
				return r;
			}
			if (v is IDictionary)
			{
				IDictionary r = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in (IDictionary)v) r[e.Key] = Copy(e.Value, map);
				return r;
			}
			if ((v.GetType().Attributes & TypeAttributes.Serializable) == 0) return v;
			object n = Activator.CreateInstance(v.GetType(), true);
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (Serialized(f)) f.SetValue(n, Copy(f.GetValue(v), map));
			return n;
		}
	}
}
