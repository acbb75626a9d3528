// What Unity's serializer does to the scripts' fields: defaults for a new component (no null
// strings, arrays, lists or [Serializable] class values) and the field copy of Instantiate, with
// references inside the cloned hierarchy pointed at their counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Serializer
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// Public instance fields of a serializable type, declared by the script
		// (for engine components: all their fields).
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (s_fields.TryGetValue(type, out result)) return result;
			bool engine = type.Namespace == "UnityEngine";
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine) { list.Add(f); continue; }
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					// Non-public fields are always skipped here, while Unity also serializes
					// private fields marked [SerializeField].
					if (!f.IsPublic) continue;
					if (Serializable(f.FieldType)) list.Add(f);
				}
			s_fields[type] = result = list.ToArray();
			return result;
		}

		static bool Plain(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

		static bool SerializableClass(Type t)
		{
			return !t.IsAbstract && !t.IsGenericType && !t.IsInterface && !Plain(t)
				&& t.IsSerializable
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"))
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		static Type Element(Type t)
		{
			if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static bool Single(Type t) { return Plain(t) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t); }

		static bool Serializable(Type t)
		{
			Type e = Element(t);
			return e != null ? Single(e) && Element(e) == null : Single(t);
		}

		internal static void FillDefaults(object target) { Fill(target, 0); }

		static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object v = f.GetValue(target);
				if (v == null) f.SetValue(target, v = Default(f.FieldType, depth));
				if (v == null || Plain(f.FieldType) || v is Object) continue;
				Type e = Element(f.FieldType);
				if (e != null && SerializableClass(e) && !e.IsValueType)
				{
					IList list = (IList)v;
					for (int i = 0; i < list.Count; i++)
						if (list[i] == null) list[i] = Default(e, depth + 1);
						else if (depth + 1 < MaxDepth) Fill(list[i], depth + 1);
				}
				else if (e == null && !f.FieldType.IsValueType && SerializableClass(f.FieldType) && depth + 1 < MaxDepth) Fill(v, depth + 1);
			}
		}

		static object Default(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (Element(t) != null) return Activator.CreateInstance(t);
			if (!t.IsValueType && SerializableClass(t) && depth < MaxDepth)
			{
				object o = Engine.Create(t);
				Fill(o, depth + 1);
				return o;
			}
			return null;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Clone(f.GetValue(src), map, 0));
			Behaviour b = src as Behaviour;
			if (b != null) ((Behaviour)dst).enabled = b.enabled;
			if (dst is Renderer) ((Renderer)dst).instanced = false;
		}

		static object Clone(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || Plain(v.GetType())) return v;
			Object o = v as Object;
			if (o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Clone(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (Element(t) != null)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) list.Add(Clone(x, map, depth));
				return list;
			}
			if (!t.IsValueType && SerializableClass(t) && depth < MaxDepth)
			{
				object copy = Engine.Create(t);
				foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Clone(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
