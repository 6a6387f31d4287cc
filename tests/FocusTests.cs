/*
 * These tests cover PlayerFocus's attention score and how a collider in the line of sight blocks
 * it. They also cover ExaminNode showing the focus while the player is inside its trigger and
 * switching the canvas camera on grab and release, and TutorialManager's timed hints. FocusScene
 * builds the shared setup: a tagged player, the main camera at height 1.6 facing +z, and the focus
 * one metre ahead at that height.
 */
using UnityEngine;
using Xunit;

public class FocusTests : Scene {
	// The player at the origin, the main camera at its eye height, and a focus a metre ahead.
	PlayerFocus FocusScene () {
		GameObject player = Make("player", Vector3.zero);
		player.tag = "Player";
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		Eye(new Vector3(0, 1.6f, 0));
		return Make("focus", new Vector3(0, 1.6f, 1)).AddComponent<PlayerFocus>();
	}

	[Fact]
	public void PlayerFocusWeighsAngleAlignmentAndDistance () {
		PlayerFocus focus = FocusScene();
		Frames(2);
		// Straight ahead (1), edge-on (0), half the range away (0.5).
		Assert.Equal(2.2f / 2.65f, focus.Attention, 4);
		// Turned away, straight behind (-3).
		Camera.main.transform.rotation = Quaternion.Euler(0, 180, 0);
		// Between the two asserts only the angle term changes, from 1 to -3. Over the same 2.65,
		// the expected numerator falls by 8, from 2.2 to -5.8.
		Frames(2);
		Assert.Equal(-5.8f / 2.65f, focus.Attention, 4);
	}

	[Fact]
	public void BlockedPlayerFocusHasNoAttention () {
		PlayerFocus focus = FocusScene();
		Frames(2);
		// A thin wall halfway between the eye and the focus drops Attention to exactly 0 within
		// one frame.
		Box("wall", new Vector3(0, 1.6f, 0.5f)).transform.localScale = new Vector3(1, 1, 0.1f);
		Engine.Frame();
		Assert.Equal(0, focus.Attention);
	}

	[Fact]
	public void ExaminNodeShowsItsFocusAndTakesAndReleasesIt () {
		PlayerFocus focus = FocusScene();
		// The painter camera sits far above the scene as the canvas's render camera. Its enabled
		// flag shows whether the canvas is being drawn.
		Camera painter = Make("painter", new Vector3(0, 1000, 0)).AddComponent<Camera>();
		GameObject surface = Make("canvas", new Vector3(0, 0, 5), false);
		surface.AddComponent<MeshRenderer>();
		CanvasSurface canvas = surface.AddComponent<CanvasSurface>();
		canvas.rendTexCam = painter;
		surface.SetActive(true);
		GameObject nodeObject = Box("node", new Vector3(5, 1, 0), true);
		// The node is a trigger at (5, 1, 0), kept inactive until its child view camera, focus and
		// canvas are set.
		nodeObject.SetActive(false);
		Camera view = Make("view", Vector3.zero).AddComponent<Camera>();
		view.transform.parent = nodeObject.transform;
		ExaminNode node = nodeObject.AddComponent<ExaminNode>();
		node.focus = focus;
		node.theCanvas = canvas;
		node.timeToStopRendering = 0.5f;
		nodeObject.SetActive(true);
		Engine.Frame();
		Assert.False(focus.gameObject.activeSelf);
		// Moving the player into the node's trigger shows the focus, and moving it back to the
		// origin hides it again.
		GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(5, 0, 0);
		Engine.Frame();
		Assert.True(focus.gameObject.activeSelf);
		GameObject.FindGameObjectWithTag("Player").transform.position = Vector3.zero;
		Engine.Frame();
		Assert.False(focus.gameObject.activeSelf);

		node.GrabFocus();
		Assert.True(painter.enabled);
		Assert.False(focus.collider.enabled);
		node.ReleaseFocus();
		Assert.True(focus.collider.enabled);
		// 0.3 s is less than timeToStopRendering of 0.5, so grabbing again keeps the painter on
		// through the next 0.4 s. After the second release, 0.6 s exceeds 0.5 and it turns off.
		Engine.Run(0.3f);
		node.GrabFocus();
		Engine.Run(0.4f);
		Assert.True(painter.enabled);
		node.ReleaseFocus();
		Engine.Run(0.6f);
		Assert.False(painter.enabled);
	}

	[Fact]
	public void TutorialShowsTheMoveHintAfterStandingStillThenTheFrameHint () {
		PlayerFocus focus = FocusScene();
		Renderer move = Make("move", Vector3.zero).AddComponent<MeshRenderer>(), frame = Make("frame", Vector3.zero).AddComponent<MeshRenderer>();
		TutorialManager tutorial = Make("tutorial", Vector3.zero).AddComponent<TutorialManager>();
		tutorial.moveInstructions = move;
		tutorial.frameInstructions = frame;
		tutorial.theFocus = focus;
		// After 21.5 s without moving, the move hint is expected part-way faded in. The frame hint
		// has no _Color yet.
		Engine.Run(21.5f);
		Assert.InRange(move.material.GetColor("_Color").a, 0.4f, 0.6f);
		Assert.False(frame.material.HasProperty("_Color"));
		Engine.Run(2);
		// A 0.1 move of the camera counts as moving. 1.2 s later the move hint is destroyed, which
		// Unity's overloaded == reports as null, and the frame hint shows.
		Camera.main.transform.position = new Vector3(0.1f, 1.6f, 0);
		Engine.Run(1.2f);
		Assert.True(move == null);
		Assert.True(frame.material.GetColor("_Color").a > 0);
		// Holding Fire1 for 1.2 s removes the frame hint.
		Input.SetButton("Fire1", true);
		Engine.Run(1.2f);
		Assert.True(frame == null);
	}
}
