/*
 * These tests cover the puzzle pieces: switch triggers running a TimePuzzleManager forward and
 * back, PuzzleGroupWin opening its door once each WinPuzzle holds its own target, FadeToDestroy's
 * timing, KeepMeAwake, Music3d's falloff, and both singleton base classes. Mover supplies a
 * kinematic body with a box collider, so teleporting it in or out of a trigger raises enter and
 * exit events.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests : Scene {
	/// <summary>
	/// Each singleton base needs a concrete type, so these nested classes provide one for the
	/// tests.
	/// </summary>
	public class Solo : MonoBehaviourSingleton<Solo> { }
	public class Keeper : MonoBehaviourSingletonPersistent<Keeper> { }

	// Something with a body, to walk or push into triggers.
	static GameObject Mover (Vector3 position) {
		GameObject go = Box("mover", position);
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	[Fact]
	public void SwitchesRunTimeForwardAndBack () {
		// The platform stays inactive until the drive's target is set.
		GameObject platform = Make("platform", Vector3.zero, false);
		TimeObjectDriveToPlace drive = platform.AddComponent<TimeObjectDriveToPlace>();
		drive.target = Make("target", new Vector3(0, 0, 1.5f)).transform;
		platform.SetActive(true);
		TimePuzzleManager manager = Make("manager", Vector3.zero).AddComponent<TimePuzzleManager>();
		manager.timeObjects = new TimeObject[] { drive };
		SwitchTrigger forward = Box("forward", new Vector3(10, 0, 0), true).AddComponent<SwitchTrigger>(),
			back = Box("back", new Vector3(-10, 0, 0), true).AddComponent<SwitchTrigger>();
		// Only the forward switch simulates on entry. The back switch keeps its default.
		forward.simulateOnSwitchEnter = true;
		forward.manager = back.manager = manager;
		// The switch is expected on layer 2, Unity's built-in Ignore Raycast layer.
		Assert.Equal(2, forward.gameObject.layer);
		// The walker is made away from both switches and then teleported in, so entering the
		// switch is a distinct event.
		GameObject walker = Mover(new Vector3(0, 5, 0));
		walker.transform.position = new Vector3(10, 0, 0);
		Engine.Run(1.5f);
		// 1.5 is no whole number of 0.04 steps: the last step lands on it and the body stops.
		Assert.InRange(platform.transform.position.z, 1.49f, 1.51f);
		Assert.Equal(Vector3.zero, platform.rigidbody.velocity);
		// Entering the back switch snaps the platform to z 0 within one frame and makes it
		// kinematic.
		walker.transform.position = new Vector3(-10, 0, 0);
		Engine.Frame();
		Assert.Equal(0, platform.transform.position.z);
		Assert.True(platform.rigidbody.isKinematic);
		// Frames shorter than the physics step: it still comes to rest.
		walker.transform.position = new Vector3(10, 0, 0);
		Engine.Run(1.5f, 0.01f);
		Assert.Equal(Vector3.zero, platform.rigidbody.velocity);
	}

	[Fact]
	public void SolvingEveryPuzzleOpensTheDoorAndItsTriggerFadesTheFrames () {
		// The door is a trigger with a gray material, whose red channel is 0.5.
		GameObject door = Box("door", new Vector3(0, 0, 20), true);
		door.AddComponent<MeshRenderer>().material.color = Color.gray;
		PuzzleGroupWin group = door.AddComponent<PuzzleGroupWin>();
		GameObject barrier = Make("barrier", Vector3.zero);
		group.Barrier = barrier.transform;
		group.theDoor = new[] { door.renderer };
		GameObject[] pieces = { Mover(new Vector3(0, 5, 0)), Mover(new Vector3(0, 10, 0)) };
		group.theWins = new WinPuzzle[2];
		for(int i = 0; i < 2; i++) {
			group.theWins[i] = Box("goal", new Vector3(10 * i, 0, 0), true).AddComponent<WinPuzzle>();
			group.theWins[i].target = pieces[i];
		}
		// Piece 1 first sits on goal 0, which is not its target, and piece 0 joins it there. With
		// one of two goals solved, the door stays gray.
		pieces[1].transform.position = Vector3.zero;	// the wrong goal
		pieces[0].transform.position = Vector3.zero;
		Frames(2);
		Assert.Equal(0.5f, door.renderer.material.color.r);
		// With both goals solved, the door turns red (green 0) and the barrier is destroyed.
		pieces[1].transform.position = new Vector3(10, 0, 0);
		Frames(2);
		Assert.Equal(Color.red.g, door.renderer.material.color.g);
		Assert.True(barrier == null);
		// Piece 0 enters the door's trigger, and over 1.6 s the door's green climbs above 0.95.
		pieces[0].transform.position = new Vector3(0, 0, 20);
		Engine.Run(1.6f);
		Assert.True(door.renderer.material.color.g > 0.95f);
	}

	[Fact]
	public void PuzzleGroupWithNoPuzzlesIsSolvedAtOnce () {
		PuzzleGroupWin group = Make("door", Vector3.zero).AddComponent<PuzzleGroupWin>();
		// With no puzzles in the group, the barrier is gone after the first frame.
		group.theWins = new WinPuzzle[0];
		group.theDoor = new Renderer[0];
		GameObject barrier = Make("barrier", Vector3.zero);
		group.Barrier = barrier.transform;
		Engine.Frame();
		Assert.True(barrier == null);
	}

	[Fact]
	public void FadeToDestroyLocksThePlayerThenFadesOutInItsTime () {
		GameObject player = Make("player", Vector3.zero);
		PlayerLook look = player.AddComponent<PlayerLook>();
		PlayerWalk walk = player.AddComponent<PlayerWalk>();
		GameObject plane = Make("plane", Vector3.zero, false);
		plane.AddComponent<MeshRenderer>();
		FadeToDestroy fade = plane.AddComponent<FadeToDestroy>();
		fade.delay = 1;
		fade.timeToFadeout = 3;
		fade.theLook = look;
		fade.theWalk = walk;
		plane.SetActive(true);
		// At 0.5 s, inside the delay of 1, look and walk are locked and alpha is still 1.
		Engine.Run(0.5f);
		Assert.False(look.enabled || walk.enabled);
		Assert.Equal(1, plane.renderer.material.color.a);
		// At 2.5 s the player is free again, and alpha is about 0.5, 1.5 s into the 3 s fade.
		Engine.Run(2);
		Assert.True(look.enabled && walk.enabled);
		Assert.Equal(0.5f, plane.renderer.material.color.a, 1);
		// At 4.1 s, past the delay plus the fade of 4 s, the plane is destroyed.
		Engine.Run(1.6f);
		Assert.True(plane == null);
	}

	[Fact]
	public void KeepMeAwakeWakesTheBodyAfterEachCollisionExit () {
		GameObject body = Box("body", Vector3.zero);
		body.AddComponent<KeepMeAwake>().awakeTime = 0.5f;
		body.rigidbody.useGravity = false;
		GameObject wall = Box("wall", new Vector3(5, 0, 0));
		// The body overlaps the wall for one frame, then leaves. It stays awake at 0.4 s and
		// sleeps by 0.6 s, around awakeTime 0.5. The second pass shows that each exit restarts
		// this.
		for(int exit = 0; exit < 2; exit++) {
			body.transform.position = new Vector3(5, 0, 0);
			Engine.Frame();
			body.transform.position = Vector3.zero;
			Engine.Run(0.4f);
			Assert.False(body.rigidbody.IsSleeping());
			Engine.Run(0.2f);
			Assert.True(body.rigidbody.IsSleeping());
		}
	}

	[Fact]
	public void Music3dFallsOffLinearlyBetweenMinAndMaxDistance () {
		Make("listener", Vector3.zero).AddComponent<AudioListener>();
		GameObject music = Make("music", new Vector3(6, 0, 0));
		AudioSource source = music.AddComponent<AudioSource>();
		source.volume = 0.8f;
		source.minDistance = 1;
		source.maxDistance = 11;
		music.AddComponent<Music3d>();
		Engine.Frame();
		// At distance 6, (11 - 6)/(11 - 1) = 0.5, so the volume is 0.8 · 0.5 = 0.4.
		Assert.Equal(0.4f, source.volume, 4);
		music.transform.position = new Vector3(0, 20, 0);
		Engine.Frame();
		// At distance 20, beyond maxDistance, the volume is 0.
		Assert.Equal(0, source.volume);
		music.transform.position = new Vector3(0, 0.5f, 0);
		Engine.Frame();
		// Inside minDistance the full 0.8 returns after the volume was 0, so the base volume is
		// kept apart from the source's current one.
		Assert.Equal(0.8f, source.volume, 4);
	}

	[Fact]
	public void SingletonsFindOrMakeTheirOneInstance () {
		// With no instance in the scene, Instance makes a hidden one and returns that same object
		// each time.
		Solo made = Solo.Instance;
		Assert.Equal(HideFlags.HideAndDontSave, made.gameObject.hideFlags);
		Assert.Same(made, Solo.Instance);
		Object.Destroy(made.gameObject);
		Engine.Frame();
		// After the made one is destroyed, a component placed in the scene becomes the instance.
		Solo placed = Make("solo", Vector3.zero).AddComponent<Solo>();
		Assert.Same(placed, Solo.Instance);

		Keeper first = Make("keeper", Vector3.zero).AddComponent<Keeper>();
		GameObject duplicate = Make("copy", Vector3.zero);
		duplicate.AddComponent<Keeper>();
		// One frame later, the duplicate Keeper's object has been destroyed and the first Keeper
		// is still the instance.
		Engine.Frame();
		Assert.Same(first, Keeper.Instance);
		Assert.True(duplicate == null);
	}
}
