// Stand-in for the Unity engine's player loop (not the real engine): frames, script messages, coroutines, Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Not part of the engine's API: the host drives frames with it.
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static bool QuitRequested { get; internal set; }

		// Scene root objects in creation order.
		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		// One frame: Start of new behaviours, Update of all, coroutines whose wait is over, then input is cleared.
		public static void Step()
		{
			frame++;
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.onEnabled && !b.started && b.IsAlive)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.onEnabled && b.IsAlive) Call(b, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.frame < frame && Time.Now + 1e-6 >= c.until) Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
			behaviours.RemoveAll(b => b.destroyed);
			Input.Clear();
		}

		// The object became active in the hierarchy: Awake and OnEnable of each script, then its active children.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour b && b.IsAlive) Awaken(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (go.activeInHierarchy && child.gameObject.activeSelf && ReferenceEquals(child.parentTransform, go.transform)) Activate(child.gameObject);
			}
		}

		internal static void Awaken(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.onEnabled && b.IsAlive && b.gameObject.activeInHierarchy)
			{
				b.onEnabled = true;
				Call(b, "OnEnable");
			}
		}

		// The object became inactive in the hierarchy: OnDisable, and its coroutines end.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b)) continue;
				b.StopAllCoroutines();
				if (b.onEnabled)
				{
					b.onEnabled = false;
					Call(b, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void Resume(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				c.done = true;
				Report(e);
				return;
			}
			if (!more) c.done = true;
			if (c.done) return;
			c.frame = frame;
			c.until = Time.Now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0.0);
			// Coroutines resume in the order they last paused.
			coroutines.Remove(c);
			coroutines.Add(c);
		}

		// A method of the script's class or its bases, any visibility, with at most maxParameters parameters.
		internal static MethodInfo FindMethod(Type type, string name, int maxParameters)
		{
			var key = (type, name, maxParameters);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters)
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m != null) Invoke(b, m, null);
		}

		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] arguments)
		{
			try
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// Printed like the engine's log, and the frame goes on.
		internal static void Report(Exception e)
		{
			Console.Error.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
			string stack = e.StackTrace;
			if (!string.IsNullOrEmpty(stack)) Console.Error.WriteLine(stack.Split('\n')[0].TrimEnd());
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int frame;
		internal double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Now; } }

		internal static double Now { get { return Engine.frame * (double)deltaTime; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<int> buttons = new HashSet<int>();

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }

		// Not part of the engine's API: down during the next frame only.
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void PressMouseButton(int button) { buttons.Add(button); }

		internal static void Clear()
		{
			keys.Clear();
			buttons.Clear();
		}
	}
}
