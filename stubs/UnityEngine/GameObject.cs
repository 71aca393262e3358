// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour (not the real engine): activation, components, messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		private readonly Transform ownTransform;

		public GameObject(string name) : this(name, null)
		{
		}

		internal GameObject(string name, Transform parent)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			if (ReferenceEquals(parent, null))
			{
				Engine.roots.Add(this);
			}
			else
			{
				ownTransform.parentTransform = parent;
				parent.children.Add(ownTransform);
			}
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = ownTransform.parentTransform;
				return active && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (now && !was) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			// As in the engine, the bare MonoBehaviour is no script that can be added.
			if (type == typeof(MonoBehaviour)) return null;
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null) AddComponent(required.type);
			}
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Awaken(behaviour);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			}
			return null;
		}

		// Components on objects active in the hierarchy, this one first, depth first.
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (c is T match && c.IsAlive) found.Add(match);
			}
			foreach (Transform child in go.ownTransform.children)
			{
				Collect(child.gameObject, found);
			}
		}

		// Calls the method on every script of this object, with value when the method takes one argument.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour behaviour) || !c.IsAlive) continue;
				MethodInfo method = Engine.FindMethod(c.GetType(), methodName, 1);
				if (method == null) continue;
				received = true;
				Engine.Invoke(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
			}
			if (!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		/// <summary>
		/// Destruction happens here at once, and no OnDestroy is sent to the scripts, unlike Unity,
		/// which calls OnDestroy on scripts that were awoken.
		/// </summary>
		internal override void DestroyNow()
		{
			if (activeInHierarchy) Engine.Deactivate(this);
			Transform parent = ownTransform.parentTransform;
			if (ReferenceEquals(parent, null)) Engine.roots.Remove(this);
			else parent.children.Remove(ownTransform);
			ownTransform.parentTransform = null;
			MarkDestroyed(this);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour behaviour) behaviour.StopAllCoroutines();
			}
			foreach (Transform child in go.ownTransform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		internal override bool IsAlive { get { return !destroyed && !ReferenceEquals(owner, null) && !owner.destroyed; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		internal override void DestroyNow()
		{
			// A Transform is silently left in place here; Unity also refuses to destroy one, but
			// it logs an error when asked to.
			if (this is Transform) return;
			if (this is MonoBehaviour behaviour)
			{
				behaviour.StopAllCoroutines();
				if (behaviour.onEnabled)
				{
					behaviour.onEnabled = false;
					Engine.Call(behaviour, "OnDisable");
				}
			}
			destroyed = true;
			owner.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (enabledState == value) return;
				enabledState = value;
				EnabledChanged();
			}
		}

		internal virtual void EnabledChanged()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnabled;
		internal bool started;

		internal override void EnabledChanged()
		{
			if (!awoken || !IsAlive || !gameObject.activeInHierarchy) return;
			if (enabled && !onEnabled)
			{
				onEnabled = true;
				Engine.Call(this, "OnEnable");
			}
			else if (!enabled && onEnabled)
			{
				onEnabled = false;
				Engine.Call(this, "OnDisable");
			}
		}

		// Runs the routine at once up to its first yield; does nothing on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity also returns null for an inactive object, but it logs an error, where this
			// stub stays silent.
			if (!IsAlive || !gameObject.activeInHierarchy || routine == null) return null;
			var coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			Engine.Resume(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines)
			{
				if (ReferenceEquals(c.owner, this)) c.done = true;
			}
		}
	}
}
