// Stand-in for the Unity engine's Object base class and script attributes (not the real engine): destroyed objects equal null, Destroy, Instantiate with remapped references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal virtual bool IsAlive { get { return !destroyed; } }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.IsAlive; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj)
		{
			// The object is destroyed immediately, unlike Unity, which only marks it and destroys
			// it after the current Update loop. It compares equal to null from this call on.
			if (!IsNull(obj)) obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		// There are no scene loads in the stand-in, so every object stays anyway.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component component ? component.gameObject : original as GameObject;
			if (ReferenceEquals(source, null))
			{
				// MemberwiseClone is a shallow copy, so arrays and other reference fields stay
				// shared with the original, unlike Unity, which gives the clone its own copy of
				// the serialized data.
				Object asset = (Object)original.MemberwiseClone();
				asset.name = original.name + "(Clone)";
				return (T)asset;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.Clone(source, map);
			return ReferenceEquals(original, source) ? (T)(Object)clone : (T)map[original];
		}
	}

	// Copies a GameObject tree the way the engine copies serialized data.
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject root = Build(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			if (root.activeSelf) Engine.Activate(root);
			return root;
		}

		private static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, parent);
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c.IsAlive) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Build(child.gameObject, go.transform, map);
			}
			return go;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform) return;
			if (from is Behaviour behaviour) ((Behaviour)to).enabledState = behaviour.enabledState;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// The stand-in's own components copy all their state; scripts copy their serialized fields.
				bool own = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (own ? !f.IsInitOnly : IsSerialized(f)) f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& IsSerializable(f.FieldType);
		}

		/// <summary>
		/// Custom structs without [Serializable] and nested collections such as
		/// List&lt;List&lt;int&gt;&gt; or int[][] pass this check here, while Unity's serializer
		/// skips them and leaves them at their defaults.
		/// </summary>
		private static bool IsSerializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		private static object Copy(object value, Dictionary<Object, Object> map)
		{
			// A null field of a serializable custom class stays null in the clone here, while
			// Unity's serializer fills it with a fresh instance.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object counterpart) ? counterpart : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(Copy(item, map));
				return list;
			}
			if (!IsSerializable(t)) return value;
			object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
			{
				foreach (FieldInfo f in b.GetFields(Fields))
				{
					if (IsSerialized(f)) f.SetValue(result, Copy(f.GetValue(value), map));
				}
			}
			return result;
		}
	}
}
