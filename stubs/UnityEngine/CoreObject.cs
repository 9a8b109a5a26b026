// Stand-in for UnityEngine.Object (names, Instantiate, Destroy, null when destroyed), the script attributes and SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed, dying;

		public virtual string name { get; set; }

		internal static bool Dead(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go) return (T)(Object)Cloner.Clone(go, new Dictionary<Object, Object>());
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>();
				Cloner.Clone(c.gameObject, map);
				return (T)map[c];
			}
			var o = (Object)((Object)original).MemberwiseClone();
			o.name = original.name + "(Clone)";
			return (T)o;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Dead(obj)) Engine.destroys.Add((obj, Time.now + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!Dead(obj)) Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// A child object passed here marks its root to be kept, whereas Unity applies
			// DontDestroyOnLoad only to root objects and warns for others.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is not null) go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var go in GameObject.all)
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) r.Add(g);
				foreach (var c in go.components) if (c is T t) r.Add(t);
			}
			return r.ToArray();
		}
	}

	// Copies a hierarchy the way Instantiate does: structure, serialized fields, references remapped to the copies.
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject root = Build(src, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			root.self = src.asset || src.self;
			if (root.activeInHierarchy) root.Activated();
			return root;
		}

		static GameObject Build(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.self = parent is null ? false : src.self;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			if (parent is not null) { t.parentT = parent; parent.children.Add(t); }
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (var c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AddRaw(c.GetType());
			foreach (var child in s.children) Build(child.gameObject, t, map);
			return go;
		}

		static bool StandIn(Type t) => (t.Namespace ?? "").StartsWith("UnityEngine");

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool all = StandIn(t);
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || Serialized(f)) f.SetValue(dst, Copy(f.GetValue(src), map));
			}
			if (src is Behaviour b) ((Behaviour)dst).on = b.on;
		}

		static bool Serialized(FieldInfo f) =>
			!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);

		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || StandIn(t)) return true;
			if (t.IsArray || t.IsInterface || t.IsAbstract || t.IsGenericType || (t.Namespace ?? "").StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var c) ? c : o;
				case string _: return v;
				case Delegate _: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
					return na;
			}
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(Copy(e, map));
				return nl;
			}
			if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d) nd[Copy(e.Key, map)] = Copy(e.Value, map);
				return nd;
			}
			if (!StandIn(t) && !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return v;
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map);
			return n;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped here, while Unity keeps it in the attribute's public header
		/// field.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here, unlike Unity, which keeps it on the attribute.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
