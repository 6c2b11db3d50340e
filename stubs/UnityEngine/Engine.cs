// A plain stand-in for the Unity engine's frame loop, input, time, screen and application, with the few
// calls that a host makes to drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: it runs the frames, as the engine's player loop does.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly HashSet<Object> doomed = new HashSet<Object>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int? levelToLoad;

		/// <summary>Builds level n when the game asks for it with Application.LoadLevel.</summary>
		public static Action<int> LevelBuilder;
		public static IReadOnlyList<GameObject> Objects => objects;

		/// <summary>Clears every object and the engine's state, as a new start of the program.</summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			touching.Clear();
			levelToLoad = null;
			Input.Hold(new KeyCode[0], 0, 0);
			Input.before = Input.held;
			Time.timeScale = 1;
			Screen.lockCursor = false;
			Cursor.visible = true;
			Application.quitRequested = false;
		}

		/// <summary>
		/// One frame of the given length: Start, then Update, on each enabled behaviour of an active object
		/// in creation order, then the trigger messages, then what Destroy marked goes.
		/// </summary>
		public static void Step(float length)
		{
			Time.deltaTime = length * Time.timeScale;
			var running = behaviours.Where(Runs).ToList();
			foreach (var behaviour in running.Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (var behaviour in running.Where(b => b.started && Runs(b)))
				Call(behaviour, "Update");
			Triggers();
			foreach (var obj in doomed.ToList())
				Remove(obj);
			doomed.Clear();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			Input.before = Input.held;
			if (levelToLoad is int level)
			{
				levelToLoad = null;
				LevelBuilder(level);
			}
		}

		static bool Runs(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		internal static IEnumerable<Collider> Colliders() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled);

		// Every pair of overlapping colliders of which one is a trigger; a pair that stops being there
		// because one went away sends no exit, as in the engine.
		static void Triggers()
		{
			var colliders = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
						now.Add((colliders[i], colliders[j]));
			foreach (var pair in now)
			{
				if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
				Send(pair, "OnTriggerStay");
			}
			foreach (var pair in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
				Send(pair, "OnTriggerExit");
			touching = now;
		}

		// Sent to the scripts of both objects, enabled or not, as the engine does.
		static void Send((Collider a, Collider b) pair, string message)
		{
			foreach (var script in pair.a.gameObject.GetComponents<MonoBehaviour>()) Call(script, message, pair.b);
			foreach (var script in pair.b.gameObject.GetComponents<MonoBehaviour>()) Call(script, message, pair.a);
		}

		// The engine calls these methods by name, private or public.
		static void Call(Behaviour target, string name, params object[] args)
		{
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var method))
				methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !target.destroyed)
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
		}

		static void Remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component)
				component.gameObject.components.Remove(component);
			if (obj is GameObject gameObject)
			{
				foreach (var part in gameObject.components) part.destroyed = true;
				foreach (var child in objects.Where(o => !o.destroyed && ReferenceEquals(o.transform.parent, gameObject.transform)).ToList())
					Remove(child);
			}
		}
	}

	public enum KeyCode { A, C, D, E, F, Q, S, W, Space, Return, Escape, LeftShift, LeftControl, UpArrow, DownArrow, Mouse0, Mouse1 }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static float mouseX, mouseY;

		/// <summary>The host's part: what is held, and how far the mouse moves, in each frame from now on.</summary>
		public static void Hold(IEnumerable<KeyCode> keys, float moveX, float moveY)
		{
			before = held;
			held = new HashSet<KeyCode>(keys);
			mouseX = moveX;
			mouseY = moveY;
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		/// <summary>True in the frame that the key goes down.</summary>
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		public static float GetAxis(string axis) => axis switch
		{
			"Horizontal" => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0),
			"Vertical" => (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0),
			"Mouse X" => mouseX,
			"Mouse Y" => mouseY,
			_ => throw new ArgumentException("Input Axis " + axis + " is not setup"),
		};
	}

	public static class Time
	{
		/// <summary>The frame's length times the time scale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static bool lockCursor;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class Application
	{
		/// <summary>Set by Quit; the host sees it and stops.</summary>
		public static bool quitRequested { get; internal set; }

		public static void Quit() => quitRequested = true;

		/// <summary>Every object is destroyed at the end of the frame, and then the host builds level index.</summary>
		public static void LoadLevel(int index)
		{
			foreach (var obj in Engine.objects) Object.Destroy(obj);
			Engine.levelToLoad = index;
		}
	}

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 direction) { }
	}
}
