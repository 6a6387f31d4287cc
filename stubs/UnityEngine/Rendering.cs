// A stand-in for the Unity engine: cameras with real perspective math, and renderers, materials,
// textures, meshes, GUI and audio that hold their settings and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		float? _aspect;
		public float fieldOfView = 60;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		// Width over height of the target texture, else of the screen.
		public float aspect {
			get { return _aspect ?? (targetTexture ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height); }
			set { _aspect = value; }
		}
		public static Camera main { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public void Render () { }

		// A viewport point (0..1) at a depth, in the camera's own axes.
		Vector3 Local (Vector3 viewport, float depth) {
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
			return new Vector3((viewport.x * 2 - 1) * h * aspect, (viewport.y * 2 - 1) * h, depth);
		}
		public Ray ViewportPointToRay (Vector3 position) { return new Ray(transform.position, transform.rotation * Local(position, 1)); }
		public Vector3 ViewportToWorldPoint (Vector3 position) { return transform.position + transform.rotation * Local(position, position.z); }
		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
			return new Vector3(p.x / (h * aspect) / 2 + 0.5f, p.y / h / 2 + 0.5f, p.z);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material {
			get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); }
			set { sharedMaterial = value; }
		}
		// The world box of the mesh, or of a unit cube without one.
		public Bounds bounds {
			get {
				MeshFilter filter = GetComponent<MeshFilter>();
				if(filter && filter.mesh) return Bounds.Around(filter.mesh.WorldVertices(transform));
				return Collider.WorldBox(transform, Vector3.zero, Vector3.one);
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class Shader : Object {
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	// Holds named colours; it has a property once that colour is set.
	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;
		public Material (Shader shader) { this.shader = shader; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty (string propertyName) { return colors.ContainsKey(propertyName); }
		public Color GetColor (string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture {
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		// Copies, as the engine hands out.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		internal Vector3[] WorldVertices (Transform t) { return _vertices.Select(t.TransformPoint).ToArray(); }
	}
	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public static class GUI {
		// What OnGUI drew this frame, for the host side to look at.
		public static readonly List<Rect> drawn = new List<Rect>();
		public static void DrawTexture (Rect position, Texture image) { drawn.Add(position); }
	}

	public class AudioSource : Behaviour {
		public float volume = 1, minDistance = 1, maxDistance = 500;
	}
	public class AudioListener : Behaviour { }
}
