using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its own small scene on a fresh world and leaves the world clean.
public abstract class Scene : IDisposable {
	protected Scene () { Engine.Reset(); }
	public void Dispose () { Engine.Reset(); }

	// Inactive when fields must be set before Awake, as a level sets them.
	protected static GameObject Make (string name, Vector3 position, bool active = true) {
		var go = new GameObject(name);
		go.transform.position = position;
		go.SetActive(active);
		return go;
	}

	protected static GameObject Box (string name, Vector3 position, bool trigger = false) {
		GameObject go = Make(name, position);
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	protected static void Frames (int count) {
		for(int i = 0; i < count; i++) Engine.Frame();
	}

	// The main camera at a position looking along +z, with its cursor in the middle.
	protected static GuiCursor Eye (Vector3 position) {
		GameObject eye = Make("Main Camera", position);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		GuiCursor cursor = eye.AddComponent<GuiCursor>();
		cursor.cursorSize = 32;
		cursor.ViewportPosition = new Vector2(0.5f, 0.5f);
		return cursor;
	}

	// A unit quad in the xy plane, its uvs from (0,0) at the bottom left to (1,1).
	protected static Mesh Quad () {
		return new Mesh {
			vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) },
			uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 }
		};
	}
}
