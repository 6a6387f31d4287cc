// A stand-in for the Unity engine: plain physics. Bodies move by their velocity (and gravity);
// trigger and collision enter/exit come from overlapping world bounds; raycasts hit boxes as
// boxes and mesh colliders by their triangles. No contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Unity lets a body sleep only once its energy has stayed under a threshold for a while. Here
	/// one step ending with velocity exactly zero, or with isKinematic set, is enough to make it
	/// sleep.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component {
		bool sleeping;
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		public void WakeUp () { sleeping = false; }
		// A body that did not move in the last physics step sleeps until woken.
		public bool IsSleeping () { return sleeping; }

		/// <summary>
		/// Unlike Unity, drag, angularDrag and constraints are never applied here; only gravity and
		/// the current velocity move the body.
		/// </summary>
		internal void Step (float dt) {
			if(!isKinematic) {
				if(useGravity) velocity += Physics.gravity * dt;
				transform.position += velocity * dt;
			}
			sleeping = isKinematic || velocity.magnitude == 0;
		}
	}

	public class PhysicMaterial : Object {
		public float dynamicFriction = 0.6f, bounciness;
	}

	public abstract class Collider : Component {
		PhysicMaterial _material;
		public bool enabled = true, isTrigger;
		public PhysicMaterial material { get { return _material ?? (_material = new PhysicMaterial()); } set { _material = value; } }
		public abstract Bounds bounds { get; }

		// The distance along the ray to where it enters this collider, with the uv there.
		internal abstract bool Cast (Ray ray, out float distance, out Vector2 uv);

		// A box in the given transform's space (none: world space); a ray starting inside misses.
		internal static bool CastBox (Ray ray, Transform space, Vector3 center, Vector3 size, out float distance) {
			Vector3 o = space ? space.InverseTransformPoint(ray.origin) : ray.origin;
			Vector3 d = (space ? space.InverseTransformPoint(ray.origin + ray.direction) : ray.origin + ray.direction) - o;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 },
				hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
			float enter = 0, exit = float.PositiveInfinity;
			bool inside = true;
			for(int i = 0; i < 3; i++) {
				if(oa[i] < lo[i] || oa[i] > hi[i]) inside = false;
				if(Math.Abs(da[i]) < 1e-9f) {
					if(oa[i] < lo[i] || oa[i] > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi[i] - oa[i]) / da[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			distance = enter;
			return !inside && enter <= exit;
		}

		// The world box of a local box.
		internal static Bounds WorldBox (Transform t, Vector3 center, Vector3 size) {
			var corners = new Vector3[8];
			for(int i = 0; i < 8; i++)
				corners[i] = t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
			return Bounds.Around(corners);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return WorldBox(transform, center, size); } }
		internal override bool Cast (Ray ray, out float distance, out Vector2 uv) {
			uv = Vector2.zero;
			return CastBox(ray, transform, center, size, out distance);
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
		public override Bounds bounds { get { return Bounds.Around(sharedMesh.WorldVertices(transform)); } }
		// The nearest triangle hit from either side, and the mesh's uv there.
		internal override bool Cast (Ray ray, out float distance, out Vector2 uv) {
			distance = float.PositiveInfinity;
			uv = Vector2.zero;
			Vector3[] v = sharedMesh.WorldVertices(transform);
			Vector2[] uvs = sharedMesh.uv;
			int[] tri = sharedMesh.triangles;
			for(int i = 0; i < tri.Length; i += 3) {
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				// By default Unity's raycasts skip the back faces of a mesh collider. This stub
				// accepts a triangle from either winding, since it rejects only a near-zero det.
				if(Math.Abs(det) < 1e-9f) continue;
				Vector3 s = ray.origin - a;
				float u = Vector3.Dot(s, p) / det;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
				if(u < 0 || w < 0 || u + w > 1 || t < 0 || t >= distance) continue;
				distance = t;
				uv = uvs[tri[i]] * (1 - u - w) + uvs[tri[i + 1]] * u + uvs[tri[i + 2]] * w;
			}
			return distance < float.PositiveInfinity;
		}
	}

	// The player's collider: an upright box of its height, moved by Move, or by SimpleMove, which
	// falls onto the nearest collider below; only what SimpleMove needs, no slopes, steps or walls.
	public class CharacterController : Collider {
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		float fallSpeed;
		public override Bounds bounds { get { return WorldBox(transform, center, new Vector3(radius * 2, height, radius * 2)); } }
		internal override bool Cast (Ray ray, out float distance, out Vector2 uv) {
			uv = Vector2.zero;
			Bounds b = bounds;
			return CastBox(ray, null, b.center, b.extents * 2, out distance);
		}
		/// <summary>
		/// Unity's Move sweeps the controller and stops it at colliders. This one just adds the
		/// motion to the position.
		/// </summary>
		public void Move (Vector3 motion) { transform.position += motion; }
		// Walks at the given speed in units per second; falls faster each frame until its feet
		// reach the collider under its middle.
		public void SimpleMove (Vector3 speed) {
			fallSpeed -= Physics.gravity.y * Time.deltaTime;
			float drop = fallSpeed * Time.deltaTime;
			Bounds b = bounds;
			RaycastHit hit;
			if(Physics.Raycast(b.center, -Vector3.up, out hit) && hit.distance - b.extents.y <= drop) {
				drop = hit.distance - b.extents.y;
				fallSpeed = 0;
			}
			transform.position += new Vector3(speed.x * Time.deltaTime, -drop, speed.z * Time.deltaTime);
		}
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics {
		internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		public static float minPenetrationForPenalty = 0.01f;
		public static int solverIterationCount = 6;

		static IEnumerable<Collider> Colliders () { return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled); }
		static bool Moves (Collider c) { return c is CharacterController || c.GetComponent<Rigidbody>(); }

		/// <summary>
		/// Unity's solver uses solverIterationCount; this step never reads it.
		/// </summary>
		internal static void Step (float dt) {
			foreach(Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody))) body.Step(dt);
			Collider[] all = Colliders().OrderBy(c => c.id).ToArray();
			bool[] moves = all.Select(Moves).ToArray();
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for(int i = 0; i < all.Length; i++)
				for(int j = i + 1; j < all.Length; j++)
					if((moves[i] || moves[j]) && boxes[i].Intersects(boxes[j]))
						now.Add(Tuple.Create(all[i], all[j]));
			var alive = new HashSet<Collider>(all);
			foreach(var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "Enter");
			foreach(var pair in touching.Where(p => !now.Contains(p) && alive.Contains(p.Item1) && alive.Contains(p.Item2)).ToList()) Contact(pair, "Exit");
			touching = now;
		}

		static void Contact (Tuple<Collider, Collider> pair, string phase) {
			Collider a = pair.Item1, b = pair.Item2;
			if(a.isTrigger || b.isTrigger) {
				Engine.SendToAll(a.gameObject, "OnTrigger" + phase, b);
				Engine.SendToAll(b.gameObject, "OnTrigger" + phase, a);
			} else {
				Engine.SendToAll(a.gameObject, "OnCollision" + phase, new Collision { collider = b });
				Engine.SendToAll(b.gameObject, "OnCollision" + phase, new Collision { collider = a });
			}
		}

		internal static void Reset () {
			touching.Clear();
			minPenetrationForPenalty = 0.01f;
			solverIterationCount = 6;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(new Ray(origin, direction), out hitInfo);
		}
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		// The nearest collider, skipping layer 2 (Ignore Raycast).
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach(Collider c in Colliders().Where(c => c.gameObject.layer != 2)) {
				float distance;
				Vector2 uv;
				if(c.Cast(ray, out distance, out uv) && distance <= hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance), textureCoord = uv };
			}
			if(!hitInfo.collider) hitInfo = new RaycastHit();
			return hitInfo.collider;
		}
	}
}
