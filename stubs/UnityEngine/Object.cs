// A stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), the attributes the scripts wear, and what a coroutine may yield.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Two members only; Unity's HideFlags is a flags enum with many more.
	/// </summary>
	public enum HideFlags { None, HideAndDontSave }

	public class Object {
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get; set; }

		// Destroyed at the end of the frame, as the engine does.
		public static void Destroy (Object obj) { if(obj) Engine.destroyQueue.Add(obj); }
		public static void DestroyImmediate (Object obj) { if(obj) obj.DestroyNow(); }
		internal virtual void DestroyNow () { destroyed = true; }
		public static void DontDestroyOnLoad (Object target) { }	// one scene only: nothing is unloaded

		// Live components on active GameObjects, in an array of the type asked for.
		public static Object[] FindObjectsOfType (Type type) {
			Component[] found = Engine.Components().Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		// A destroyed object compares equal to null, as in the engine.
		public static implicit operator bool (Object obj) { return (object)obj != null && !obj.destroyed; }
		public static bool operator == (Object a, Object b) { return a ? (object)a == b : !b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return base.Equals(other); }
		public override int GetHashCode () { return id; }
	}

	public class Component : Object {
		internal bool awoken;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T> () where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		internal virtual bool isEnabled { get { return true; } }

		// Awake once, then OnEnable when enabled.
		internal void Activate () {
			if(!awoken) {
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if(isEnabled) Engine.Send(this, "OnEnable");
		}
		internal override void DestroyNow () {
			if(destroyed) return;
			if(isEnabled && gameObject.activeInHierarchy) Engine.Send(this, "OnDisable");
			if(awoken) Engine.Send(this, "OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		bool _enabled = true;
		internal override bool isEnabled { get { return _enabled; } }
		public bool enabled {
			get { return _enabled; }
			set {
				if(_enabled == value) return;
				_enabled = value;
				if(awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine (string methodName, object value = null) {
			var method = Engine.FindMessage(GetType(), methodName);
			// An unknown method name throws a NullReferenceException here; Unity logs an error
			// that the coroutine could not be started.
			var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartRoutine(this, routine, methodName);
		}
		public void StopCoroutine (string methodName) { Engine.StopRoutines(this, methodName); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopRoutines(this, null, routine); }
		public void StopAllCoroutines () { Engine.StopRoutines(this, null); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Any string can be set here; Unity throws when the tag is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject () : this("New Game Object") { }
		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this, awoken = true };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		// Self and every child, depth first.
		internal IEnumerable<GameObject> Tree () {
			yield return this;
			foreach(Transform child in transform.children.ToList())
				foreach(GameObject go in child.gameObject.Tree()) yield return go;
		}

		// Components of an object that becomes active get Awake and OnEnable; of one that stops
		// being active, OnDisable.
		public void SetActive (bool value) {
			if(value == activeSelf) return;
			List<GameObject> before = Tree().Where(go => go.activeInHierarchy).ToList();
			activeSelf = value;
			foreach(GameObject go in Tree().ToList()) {
				if(go.activeInHierarchy && !before.Contains(go))
					foreach(Component c in go.components.ToList()) c.Activate();
				else if(!go.activeInHierarchy && before.Contains(go))
					foreach(Component c in go.components.Where(c => c.isEnabled).ToList()) Engine.Send(c, "OnDisable");
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			foreach(RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(!GetComponent(need.type)) AddComponent(need.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if(activeInHierarchy) c.Activate();
			return c;
		}

		public Component GetComponent (Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T> () where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponentsInChildren<T> () where T : Component {
			return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();
		}
		public T GetComponentInChildren<T> () where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Matches the bare name only; Unity's Find also takes a path with slashes down the
		/// hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name); }
		/// <summary>
		/// A tag that nothing carries gives null here, defined or not; Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag); }

		internal override void DestroyNow () {
			if(destroyed) return;
			foreach(Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			foreach(Component c in components.ToList()) c.DestroyNow();
			destroyed = true;
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	public class Transform : Component {
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Keeps the world position and rotation, as the engine does.
		public Transform parent {
			get { return _parent; }
			// World scale is not kept: localScale stays as it was, unlike Unity, which adjusts it
			// to keep the world scale.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if(_parent) _parent.children.Remove(this);
				_parent = value;
				if(value) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position {
			get { return _parent ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return _parent ? _parent.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint (Vector3 point) {
			if(_parent) point = _parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
		// In the transform's own space.
		public void Translate (Vector3 translation) { position += rotation * translation; }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;
		/// <summary>
		/// One type only; Unity's RequireComponent also takes two or three.
		/// </summary>
		public RequireComponent (Type requiredComponent) { type = requiredComponent; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The menu name is dropped here; in Unity it only places the script in the editor's Add
	/// Component menu.
	/// </summary>
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
	public sealed class ContextMenu : Attribute { public ContextMenu (string name) { } }
}
