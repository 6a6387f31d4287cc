using UnityEngine;

public static class CameraPlane {
	// Take a depth within a camera's view frustum and a point within a viewport at that depth, return the corresponding point in world space
	// Viewport point expressed as (-1, 1) for x and y <-> (0, 0) in the center of the viewport
	public static Vector3 ViewportToWorldPlanePoint(Camera theCamera, float zDepth, Vector2 viewportCord) {
		// Get a vector pointing away from the perspective of the camera, through that point on the viewport
		Vector2 theAngle = ViewportPointToAngle(theCamera, viewportCord);
		// Create a vector that navigates the vector in terms of 'z-units' (an option of 1), in local SPACE
		float xDist = Mathf.Tan(theAngle.x)*zDepth;
		// At a depth along the camera's forward axis, the offset is tan(angle) times depth; e.g.
		// 30° at depth 2 gives about 1.155.
		float yDist = Mathf.Tan(theAngle.y)*zDepth;
		Vector3 localNav = new Vector3(xDist, yDist, zDepth);
	
		// Convert that local vector to world space and return it
		return theCamera.transform.TransformPoint(localNav);
	}
	
	public static Vector2 ViewportPointToAngle(Camera cam, Vector2 ViewportCord) {
		// Proportion the angle that is between the direct center and the outer edge in the desired direction
		// If the cord passed is 0.6, 0.8, multiply the angle by 0.6 and 0.8 respectively
		// Viewport point expressed as (-1, 1) for x and y <-> (0, 0) in the center of the viewport
		float fyaw = BasenjiMath.angleProportion((cam.fieldOfView/2), cam.aspect)*2;
		
		// Get the difference between the arc we're interested and the max arc of that camera as a proportion, then get its arc angle
		float arcyaw = ((ViewportCord.x-0.5f)/0.5f);
		// Both axes are remapped from 0..1 to -1..1 around the center, so 0.5 gives 0, 0.8 gives
		// 0.6 and 0 gives -1.
		float arcpitch = ((ViewportCord.y-0.5f)/0.5f);
		float arcx = BasenjiMath.angleProportion(fyaw/2, arcyaw); //degrees
		float arcy = BasenjiMath.angleProportion(cam.fieldOfView/2, arcpitch);
		// Convert those degrees to radians
		return new Vector2(arcx*Mathf.Deg2Rad, arcy*Mathf.Deg2Rad);
	}
	
	// Return the z-depth of an object in relation to its camera, properly converting origin points (or, forget what it's called, 0-point) of world space to world space
	public static float CameraToObjectDepth(Camera cam, Transform theObject) {
		// Returns an object's total distance from camera, relative along the full direction vector (magnitude) only in the single large 'z dimension' along that vector
		return cam.transform.InverseTransformPoint(theObject.position).z;
	}

	// This function returns the viewport bounds of the mesh. It does not account for transparency - if I want this, I will add in the bounds of the image on the mesh
	public static Vector4 MeshViewportBounds(GameObject theMesh) {
		// Needs a MeshFilter, and reading .mesh gives this object its own mesh instance. All
		// projections use Camera.main.
		Vector3[] vertices = theMesh.GetComponent<MeshFilter>().mesh.vertices;
		Vector2[] viewportVertices = new Vector2[vertices.Length];
		Vector2 center = Camera.main.WorldToViewportPoint(theMesh.transform.position);
		// Cycle through each vertex & convert to world space
		for(int i=0; i < vertices.Length; i++) {
			vertices[i] = theMesh.transform.TransformPoint(vertices[i]);
			viewportVertices[i] = Camera.main.WorldToViewportPoint(vertices[i]);
		}
		
		// Vector 4: [0] = minimum x, [1] = maximum x, [2] = minimum y, [3] = maximum y
		Vector4 viewportBounds = new Vector4(center.x, center.x, center.y, center.y);
		// The bounds start at the object's pivot, so the pivot's viewport point is always inside
		// them.
		foreach(Vector2 vertex in viewportVertices) {
			if(vertex.x < viewportBounds[0]) {
				viewportBounds[0] = vertex.x;
			} if (vertex.x > viewportBounds[1]) {
				viewportBounds[1] = vertex.x;
			} if(vertex.y < viewportBounds[2]) {
				viewportBounds[2] = vertex.y;
			} if(vertex.y > viewportBounds[3]) {
				viewportBounds[3] = vertex.y;
			}
		} if(viewportBounds[0] < 0) {
			// Clamped to the 0..1 viewport before padding, so a full-screen mesh yields 0.012 to
			// 0.988 on each axis.
			viewportBounds[0] = 0;
		} if(viewportBounds[1] > 1) {
			viewportBounds[1] = 1;
		} if(viewportBounds[2] < 0) {
			viewportBounds[2] = 0;
		} if(viewportBounds[3] > 1) {
			viewportBounds[3] = 1;
		}
		// Apply Padding
		viewportBounds[0] += 0.012f;
		viewportBounds[1] -= 0.012f;
		viewportBounds[2] += 0.012f;
		viewportBounds[3] -= 0.012f;
		
		return viewportBounds;
	}
}
