/*
 * These tests drive the player through simulated input and check the results. They cover
 * InputController reading the keyboard and mouse profile through InControl, PlayerLook and
 * PlayerWalk turning and moving over a floor, VRSit crouching and standing, VRToggle and VRCamLook
 * switching between eye cameras and a flat camera, and TakeScreenshot writing a PNG. Each test
 * sets keys, axes or buttons on Input, then steps the engine by frames or seconds.
 */
using System.IO;
using InControl;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene {
	// The player with its input, as a level holds it.
	static GameObject Player () {
		GameObject player = Make("player", Vector3.zero);
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		player.AddComponent<InputController>();
		return player;
	}

	// A floor, its top at y 0.
	static void Floor () {
		// The box is one unit tall and centred at y -0.5, so its top is at 0.
		Box("floor", new Vector3(0, -0.5f, 0)).transform.localScale = new Vector3(20, 1, 20);
	}

	[Fact]
	public void InputControllerReadsTheFpsProfile () {
		Player();
		Input.SetAxis("Horizontal", 1);
		Input.SetAxis("Vertical", 0.5f);
		Input.SetAxis("Mouse X", 2);
		Engine.Frame();
		Assert.Equal("FPS Keyboard/Mouse", InputManager.ActiveDevice.Name);
		Assert.Equal(new[] { 1, 0.5f }, new[] { InputController.Walk.x, InputController.Walk.y });
		// Look.x stays 0 on the first frame and reaches 1.6 only after 0.3 s with Mouse X held at
		// 2.
		Assert.Equal(0, InputController.Look.x);
		Engine.Run(0.3f);
		Assert.Equal(1.6f, InputController.Look.x, 4);
		// Action is true only on the frame the button goes down and false while it is held. A
		// joystick axis at 0.9 makes it true without stepping a frame.
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Assert.True(InputController.Action);
		Engine.Frame();
		Assert.False(InputController.Action);
		Input.SetAxis("Joystick Action", 0.9f);
		Assert.True(InputController.Action);
	}

	[Fact]
	public void PlayerTurnsAndWalksFromTheInput () {
		GameObject player = Player();
		player.AddComponent<PlayerLook>();
		player.AddComponent<PlayerWalk>();
		Floor();
		Engine.Run(0.3f);
		Input.SetAxis("Mouse X", 5);
		Frames(10);
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Vertical", 1);
		Engine.Run(1);
		// 40° to the right, then 2 units along that facing.
		Assert.Equal(1.2856f, player.transform.position.x, 3);
		Assert.Equal(1.5321f, player.transform.position.z, 3);
		Assert.Equal(0, player.transform.position.y);
	}

	[Fact]
	public void VRSitLowersThePlayerAndStandsBackUpOverASecond () {
		GameObject player = Player();
		player.AddComponent<PlayerWalk>();
		player.AddComponent<VRSit>();
		Floor();
		// Tab is held for one frame only. Half a second later, the height is expected between
		// standing and seated.
		Input.SetKey(KeyCode.Tab, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Tab, false);
		Engine.Run(0.5f);
		Assert.InRange(player.GetComponent<CharacterController>().height, 1.49f, 1.99f);
		Engine.Run(1);
		// Seated, the player falls until its feet are back on the floor.
		Assert.Equal(1.48f, player.GetComponent<CharacterController>().height, 4);
		Assert.Equal(-0.26f, player.transform.position.y, 4);
		// Holding Space for 1.5 s is expected to restore the full height of 2 and y 0.
		Input.SetKey(KeyCode.Space, true);
		Engine.Run(1.5f);
		Assert.Equal(2, player.GetComponent<CharacterController>().height, 4);
		Assert.Equal(0, player.transform.position.y, 4);
	}

	[Fact]
	public void VRToggleSwapsBetweenTheEyesAndTheFlatCamera () {
		Camera left = Make("CameraLeft", Vector3.zero).AddComponent<Camera>(), right = Make("CameraRight", Vector3.zero).AddComponent<Camera>();
		// Giving the right eye a distinct mask of 5 makes the swap visible. Return sets left to 0
		// and right to ~5, and KeypadEnter restores -1 and 5.
		right.cullingMask = 5;
		Camera flat = Make("flat", Vector3.zero).AddComponent<Camera>();
		GameObject rig = Make("rig", Vector3.zero, false);
		rig.AddComponent<VRToggle>().nonVRCam = flat;
		VRCamLook look = rig.AddComponent<VRCamLook>();
		look.nonVRCam = flat;
		rig.SetActive(true);
		Engine.Frame();
		// After the rig's first frame, the flat camera and VRCamLook are both off, with the eye
		// cameras in use.
		Assert.False(flat.enabled || look.enabled);
		Input.SetKey(KeyCode.Return, true);
		Engine.Frame();
		Assert.Equal(new[] { 0, ~5 }, new[] { left.cullingMask, right.cullingMask });
		Assert.True(flat.enabled && look.enabled);
		Input.SetKey(KeyCode.Return, false);
		Input.SetKey(KeyCode.KeypadEnter, true);
		Engine.Frame();
		Assert.Equal(new[] { -1, 5 }, new[] { left.cullingMask, right.cullingMask });
		Assert.False(flat.enabled || look.enabled);
	}

	[Fact]
	public void VRCamLookPitchesTheFlatCameraWithinItsClamp () {
		Player();
		Camera flat = Make("flat", Vector3.zero).AddComponent<Camera>();
		GameObject rig = Make("rig", Vector3.zero, false);
		rig.AddComponent<VRCamLook>().nonVRCam = flat;
		rig.SetActive(true);
		// The cursor is already hidden and locked on activation, before any frame runs.
		Assert.False(Screen.showCursor);
		Assert.True(Screen.lockCursor);
		Input.SetAxis("Mouse Y", 10);
		// sin 65° = 0.9063, which is the forward vector's y at a 65° pitch.
		Engine.Run(1);
		// Clamped to 50, times the speed of 1.3: 65° up.
		Assert.Equal(0.9063f, flat.transform.forward.y, 3);
	}

	[Fact]
	public void TakeScreenshotCapturesADatedFileOnKeyZero () {
		string folder = Directory.CreateTempSubdirectory().FullName, home = Directory.GetCurrentDirectory();
		// The screenshot is expected in the current directory, so the test switches to a temporary
		// folder. The finally block restores it and deletes the folder even when an assert fails.
		Directory.SetCurrentDirectory(folder);
		try {
			Make("shooter", Vector3.zero).AddComponent<TakeScreenshot>();
			Input.SetKey(KeyCode.Alpha0, true);
			Frames(2);
			string shot = Assert.Single(Directory.GetFiles(folder));
			Assert.Matches(@"Screenshot \d{4}-\d\d-\d\d \d+\.\d\d\.\d\d\.png$", shot);
			// 0x89 is the first byte of the PNG signature.
			Assert.Equal(0x89, File.ReadAllBytes(shot)[0]);
		} finally {
			Directory.SetCurrentDirectory(home);
			Directory.Delete(folder, true);
		}
	}
}
