// A stand-in for the Unity engine: the frame loop it runs (Start, fixed steps with the physics
// step, Update, coroutines, OnGUI, destroys), its clock, Input fed by the host, Screen, Debug
// and Application. Engine is this stand-in's own host side: the example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Routine> routines = new List<Routine>();
		static double now, fixedNow;
		static int frame, fixedStep;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public object wait;
			public int frame, step;
			public double resumeAt;
			public bool stopped;
		}

		internal static IEnumerable<Component> Components () {
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(c => !c.destroyed).ToList();
		}

		// One frame of deltaTime seconds, in the engine's order.
		public static void Frame (float deltaTime = 0.02f) {
			frame++;
			Input.BeginFrame();
			StartNew();
			now += deltaTime;
			while(fixedNow + Time.fixedDeltaTime <= now + 1e-6) {
				fixedNow += Time.fixedDeltaTime;
				fixedStep++;
				Time.time = (float)fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(r => r.wait is WaitForFixedUpdate && r.step < fixedStep);
			}
			// realtimeSinceStartup follows the simulated clock here, unlike Unity, where it counts
			// real seconds.
			Time.time = Time.realtimeSinceStartup = (float)now;
			Time.deltaTime = deltaTime;
			StartNew();
			Broadcast("Update");
			// No LateUpdate is sent in this stub, unlike Unity, which sends it after Update and
			// these coroutines.
			Resume(r => !(r.wait is WaitForFixedUpdate) && r.frame < frame && now >= r.resumeAt - 1e-6);
			GUI.drawn.Clear();
			// Sent once a frame here; Unity sends OnGUI once for each GUI event, at least a layout
			// and a repaint pass.
			Broadcast("OnGUI");
			foreach(Object obj in destroyQueue.ToList()) obj.DestroyNow();
			destroyQueue.Clear();
		}

		// Frames of deltaTime for the given seconds.
		public static void Run (float seconds, float deltaTime = 0.02f) {
			for(int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Frame(deltaTime);
		}

		// Clears the world, the clock and the input.
		public static void Reset () {
			foreach(GameObject go in objects.ToList()) go.DestroyNow();
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			now = fixedNow = 0;
			frame = fixedStep = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.fixedDeltaTime = 0.02f;
			Physics.Reset();
			Input.Reset();
			GUI.drawn.Clear();
			Screen.showCursor = true;
			Screen.lockCursor = false;
		}

		static IEnumerable<MonoBehaviour> Running () {
			return Components().OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken);
		}

		static void StartNew () {
			foreach(MonoBehaviour b in Running().Where(b => !b.started).ToList()) {
				b.started = true;
				Send(b, "Start");
			}
		}

		static void Broadcast (string message) {
			foreach(MonoBehaviour b in Running().Where(b => b.started).ToList())
				if(!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
		}

		// The message's method on the script, public or private, with no parameter or one.
		internal static MethodInfo FindMessage (Type type, string name) {
			for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if(m != null) return m;
			}
			return null;
		}

		// Sends a message; one that returns IEnumerator runs as a coroutine. A script's exception is
		// logged and the frame goes on, as in the engine.
		internal static void Send (Component target, string message, object arg = null) {
			var script = target as MonoBehaviour;
			MethodInfo m = script ? FindMessage(script.GetType(), message) : null;
			if(m == null) return;
			try {
				object result = m.Invoke(script, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if(result is IEnumerator) script.StartCoroutine((IEnumerator)result);
			} catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		internal static void SendToAll (GameObject target, string message, object arg) {
			foreach(Component c in target.components.ToList()) Send(c, message, arg);
		}

		// Runs the routine to its first yield at once, as the engine does.
		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		internal static void StopRoutines (MonoBehaviour owner, string name, IEnumerator body = null) {
			foreach(Routine r in routines.Where(r => r.owner == (object)owner && (name == null || r.name == name) && (body == null || r.body == body)))
				r.stopped = true;
		}

		static void Resume (Func<Routine, bool> due) {
			foreach(Routine r in routines.ToList())
				if(!r.stopped && due(r)) Advance(r);
			routines.RemoveAll(r => r.stopped);
		}

		static void Advance (Routine r) {
			if(!r.owner || !r.owner.gameObject.activeInHierarchy) {
				r.stopped = true;
				return;
			}
			bool more;
			try {
				more = r.body.MoveNext();
			} catch(Exception e) {
				Debug.LogError(e);
				more = false;
			}
			if(!more) {
				r.stopped = true;
				return;
			}
			r.wait = r.body.Current;
			r.frame = frame;
			r.step = fixedStep;
			var seconds = r.wait as WaitForSeconds;
			// Any other yielded value, a Coroutine too, waits one frame here, so a nested
			// coroutine is not awaited as Unity awaits it.
			r.resumeAt = Time.time + (seconds != null ? seconds.seconds : 0);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	/// <summary>
	/// Six keys only; Unity's KeyCode has many more.
	/// </summary>
	public enum KeyCode { None, Tab, Return, Space, Alpha0, KeypadEnter }

	// The host side sets axes, buttons, keys and mouse buttons; Down and Up hold for the frame of
	// the change.
	public static class Input {
		// What the host set, as seen by this frame and by the one before.
		class States<T> {
			HashSet<T> set = new HashSet<T>(), seen = new HashSet<T>(), last = new HashSet<T>();
			public void Set (T id, bool down) { if(down) set.Add(id); else set.Remove(id); }
			public bool Held (T id) { return seen.Contains(id); }
			public bool Down (T id) { return seen.Contains(id) && !last.Contains(id); }
			public bool Up (T id) { return !seen.Contains(id) && last.Contains(id); }
			public void BeginFrame () { last = seen; seen = new HashSet<T>(set); }
			public void Clear () { set.Clear(); seen.Clear(); last.Clear(); }
		}
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly States<string> buttons = new States<string>();
		static readonly States<KeyCode> keys = new States<KeyCode>();
		static readonly States<int> mouse = new States<int>();

		/// <summary>
		/// An axis or button the host never set reads 0 or false here; Unity throws an
		/// ArgumentException for one not in its input settings.
		/// </summary>
		public static float GetAxisRaw (string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static bool GetButton (string buttonName) { return buttons.Held(buttonName); }
		public static bool GetButtonDown (string buttonName) { return buttons.Down(buttonName); }
		public static bool GetButtonUp (string buttonName) { return buttons.Up(buttonName); }
		public static bool GetKey (KeyCode key) { return keys.Held(key); }
		public static bool GetKeyDown (KeyCode key) { return keys.Down(key); }
		public static bool GetMouseButtonDown (int button) { return mouse.Down(button); }

		public static void SetAxis (string axisName, float value) { axes[axisName] = value; }
		public static void SetButton (string buttonName, bool down) { buttons.Set(buttonName, down); }
		public static void SetKey (KeyCode key, bool down) { keys.Set(key, down); }
		public static void SetMouseButton (int button, bool down) { mouse.Set(button, down); }

		internal static void BeginFrame () {
			buttons.BeginFrame();
			keys.BeginFrame();
			mouse.BeginFrame();
		}
		internal static void Reset () {
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			mouse.Clear();
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed and writable here; in Unity these are read-only and give the real screen or window
		/// size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static bool showCursor = true, lockCursor;
	}

	public static class Debug {
		public static bool isDebugBuild { get { return true; } }
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine(message); }
		public static void LogError (object message, Object context) { LogError(message); }
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application {
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		// No renderer: the file is a blank 1x1 PNG.
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes(filename, Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
		}
	}
}
