/*
 * Checks how GuiCursor moves, draws, raycasts and clamps, and how InteractionController hands
 * button presses to the InteractiveObject under the cursor. A Probe that only counts its callbacks
 * stands in for that object. Each test sets the stub Input, runs frames, then reads the cursor,
 * Screen.showCursor or GUI.drawn.
 */
using UnityEngine;
using Xunit;

public class CursorTests : Scene {
	// Counts what the interaction controller hands it.
	public class Probe : InteractiveObject {
		public int downs, updates, ups;
		public override void GUICursorMouseDown (GuiCursor cursor) { downs++; }
		public override void GUICursorUpdate (GuiCursor cursor) { updates++; }
		public override void GUICursorMouseUp (GuiCursor cursor) { ups++; }
	}

	[Fact]
	public void GuiCursorMovesWithTheMouseAndDrawsWhenVisible () {
		GuiCursor cursor = Eye(Vector3.zero);
		cursor.ViewportPosition = Vector2.zero;
		cursor.visible = true;
		Input.SetAxis("Mouse X", 64);
		Engine.Frame();
		// When visible, one frame of Mouse X 64 moves x from 0 to 0.5 and draws exactly one rect.
		Assert.Equal(0.5f, cursor.ViewportPosition.x, 4);
		Rect drawn = Assert.Single(GUI.drawn);
		Assert.Equal(new[] { 624f, 704f }, new[] { drawn.x, drawn.y });
	}

	[Fact]
	public void HiddenGuiCursorIsClampedToMaxSpeedAndNotDrawn () {
		GuiCursor cursor = Eye(Vector3.zero);
		Input.SetAxis("Mouse X", 64);
		Input.SetAxis("Mouse Y", -64);
		Engine.Frame();
		// When hidden, the same 64 moves x only to 0.57, Mouse Y -64 moves y only to 0.43, and
		// nothing is drawn.
		Assert.Equal(0.57f, cursor.ViewportPosition.x, 4);
		Assert.Equal(0.43f, cursor.ViewportPosition.y, 4);
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void GuiCursorRaycastsWithPixelOffsetsAndKeepsWithinBounds () {
		GuiCursor cursor = Eye(Vector3.zero);
		Box("box", new Vector3(1, 0, 10)).transform.localScale = Vector3.one * 0.5f;
		Assert.Null(cursor.Raycast().transform);
		// The half-size box at x 1, z 10 is missed by the plain ray and hit with a 62 pixel
		// offset.
		Assert.Equal("box", cursor.Raycast(62, 0).transform.name);
		cursor.ViewportPosition = new Vector2(1.2f, -0.3f);
		// The bounds are read as x from 0.1 to 0.9 and y from 0.2 to 0.8, so x 1.2 clamps to 0.9
		// and y -0.3 clamps to 0.2.
		Vector2 inside = cursor.NearestPointWithinBounds(new Vector4(0.1f, 0.9f, 0.2f, 0.8f));
		Assert.Equal(new[] { 0.9f, 0.2f }, new[] { inside.x, inside.y });
	}

	[Fact]
	public void InteractionControllerHoldsTheObjectUnderTheCursor () {
		Eye(Vector3.zero).gameObject.AddComponent<InteractionController>();
		Probe probe = Box("probe", new Vector3(0, 0, 5)).AddComponent<Probe>();
		Input.SetButton("Fire1", true);
		Frames(3);
		// Held for three frames, the probe sees one down, one update per frame and no up.
		Assert.Equal(new[] { 1, 3, 0 }, new[] { probe.downs, probe.updates, probe.ups });
		Screen.showCursor = false;
		Input.SetButton("Fire1", false);
		Frames(2);
		Assert.Equal(new[] { 1, 3, 1 }, new[] { probe.downs, probe.updates, probe.ups });
		// The release gives exactly one up and sets showCursor back to true.
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void InteractionControllerReleasesNothingWhenNothingWasPicked () {
		Eye(Vector3.zero).gameObject.AddComponent<InteractionController>();
		Probe probe = Box("probe", new Vector3(3, 0, 5)).AddComponent<Probe>();
		Screen.showCursor = false;
		Input.SetButton("Fire1", true);
		Frames(2);
		Input.SetButton("Fire1", false);
		Engine.Frame();
		// The box at x 3 is not picked, so no callback runs and showCursor stays false.
		Assert.Equal(0, probe.downs + probe.updates + probe.ups);
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void RealObjectIsDraggedAlongTheCameraFacingPlane () {
		GuiCursor cursor = Eye(Vector3.zero);
		cursor.gameObject.AddComponent<InteractionController>();
		GameObject crate = Box("crate", new Vector3(0, 0, 5));
		crate.AddComponent<RealObject>();
		Input.SetButton("Fire1", true);
		Engine.Frame();
		Input.SetAxis("Mouse X", 1.28f);
		Frames(10);
		// While dragging, the step is 0.001 s and the cursor is hidden. After release the step is
		// 0.02 s, the crate stays at z 5 and is kinematic again, and the cursor sits over it.
		Assert.Equal(0.001f, Time.fixedDeltaTime);
		Assert.False(cursor.visible);
		Input.SetAxis("Mouse X", 0);
		Input.SetButton("Fire1", false);
		Frames(2);
		Assert.True(crate.transform.position.x > 0.1f);
		Assert.Equal(5, crate.transform.position.z, 4);
		Assert.Equal(Camera.main.WorldToViewportPoint(crate.transform.position).x, cursor.ViewportPosition.x, 4);
		Assert.True(crate.rigidbody.isKinematic);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.True(cursor.visible);
	}
}
