/*
 * These tests check the math helpers against hand-worked numbers: AutoMass from world scale,
 * BasenjiMath's mean and angle scaling, CameraPlane's viewport-to-world mapping and mesh viewport
 * bounds, and a mesh's UV-to-local-point lookup. Each test builds only the geometry its helper
 * needs.
 */
using UnityEngine;
using Xunit;

public class MathTests : Scene {
	[Fact]
	public void AutoMassWeighsTheLossyVolume () {
		GameObject parent = Make("parent", Vector3.zero);
		parent.transform.localScale = new Vector3(2, 1, 1);
		// The box stays inactive until it is parented and scaled, so AutoMass sees the final lossy
		// scale when the box is activated.
		GameObject box = Make("box", Vector3.zero, false);
		box.transform.parent = parent.transform;
		box.transform.localScale = new Vector3(1, 1, 3);
		box.AddComponent<AutoMass>();
		box.SetActive(true);
		// The lossy scale is (2,1,1) times (1,1,3), which is (2,1,3), so the volume and mass are
		// 6.
		Assert.Equal(6, box.rigidbody.mass, 4);
	}

	[Fact]
	public void BasenjiMathMeansAndScalesTangents () {
		Assert.Equal(4, BasenjiMath.GeometricMean(2, 8, 4, 1, 1, 1), 4);
		// 26.57° equals atan(0.5 · tan 45°), that is, atan 0.5.
		Assert.Equal(26.57f, BasenjiMath.angleProportion(45, 0.5f), 2);
	}

	[Fact]
	public void CameraPlaneMapsViewportPointsAtADepth () {
		Camera cam = Make("cam", new Vector3(1, 2, 3)).AddComponent<Camera>();
		cam.aspect = 2;
		// With Unity's default vertical field of view of 60°, the half-height at depth 2 is 2 ·
		// tan 30° = 1.1547. That puts the top at y 2 + 1.155 and z 3 + 2. At aspect 2, the right
		// edge is twice as far out in x.
		Vector3 top = CameraPlane.ViewportToWorldPlanePoint(cam, 2, new Vector2(0.5f, 1));
		Assert.Equal(3.155f, top.y, 3);
		Assert.Equal(5, top.z, 4);
		Assert.Equal(1 + 2 * 1.1547f, CameraPlane.ViewportToWorldPlanePoint(cam, 2, new Vector2(1, 0.5f)).x, 3);
		Assert.Equal(4, CameraPlane.CameraToObjectDepth(cam, Make("o", new Vector3(1, 2, 7)).transform), 4);
	}

	[Fact]
	public void MeshViewportBoundsClampAndPad () {
		Eye(Vector3.zero);
		GameObject wall = Make("wall", new Vector3(0, 0, 1));
		wall.transform.localScale = Vector3.one * 100;
		wall.AddComponent<MeshFilter>().mesh = Quad();
		// A 100-unit quad one unit ahead fills the whole view, so every bound is clamped to the
		// viewport and then kept 0.012 inside 0 and 1.
		Vector4 full = CameraPlane.MeshViewportBounds(wall);
		Assert.Equal(new[] { 0.012f, 0.988f, 0.012f, 0.988f }, new[] { full.x, full.y, full.z, full.w });

		// A mesh off to one side still spans its pivot.
		wall.transform.localScale = Vector3.one * 0.1f;
		// The vertices lie up and to the right of the pivot at the view's centre. The expected
		// bounds start from the pivot's 0.5 plus the same 0.012 padding.
		wall.GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(1, 1, 0), new Vector3(2, 1, 0), new Vector3(2, 2, 0) };
		Vector4 side = CameraPlane.MeshViewportBounds(wall);
		Assert.Equal(0.5f + 0.012f, side.x, 4);
		Assert.Equal(0.5f + 0.012f, side.z, 4);
	}

	[Fact]
	public void GetMappedPointsFindsTheLocalPointOfAUv () {
		Vector3[] points = Quad().GetMappedPoints(new Vector2(0.25f, 0.75f));
		Assert.Equal(-0.25f, points[0].x, 4);
		Assert.Equal(0.25f, points[0].y, 4);
		// A UV outside the quad's 0–1 range maps to no point at all.
		Assert.Empty(Quad().GetMappedPoints(new Vector2(2, 2)));
	}
}
