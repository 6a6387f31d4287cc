// The start: does the engine's part for one level on the engine stand-in. It builds the level's
// GameObjects with the game's own components, runs frames, feeds scripted input and prints what
// each step did.
using System;
using UnityEngine;

// An object of the level; made inactive when its fields must be set before Awake, as a scene
// sets them.
GameObject Make (string name, Vector3 position, bool active = true) {
	var go = new GameObject(name);
	go.transform.position = position;
	go.SetActive(active);
	return go;
}

// Holds an input axis for some frames.
void Hold (string axis, float value, int frames) {
	Input.SetAxis(axis, value);
	for(int i = 0; i < frames; i++) Engine.Frame();
	Input.SetAxis(axis, 0);
}

void Button (string button, bool down) {
	Input.SetButton(button, down);
	Engine.Frame();
}

// The floor, its top at y 0.
Make("Floor", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);

// The player, with the main camera at eye height.
GameObject player = Make("Player", new Vector3(0, 0, -2));
player.tag = "Player";
player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
player.AddComponent<InputController>();
player.AddComponent<PlayerLook>();
player.AddComponent<PlayerWalk>();
GameObject eye = Make("Main Camera", Vector3.zero);
eye.tag = "MainCamera";
eye.transform.parent = player.transform;
eye.transform.localPosition = new Vector3(0, 1.6f, 0);
eye.AddComponent<Camera>();
GuiCursor cursor = eye.AddComponent<GuiCursor>();
cursor.cursorSize = 32;
cursor.texture = new Texture2D(32, 32);	// blank placeholder art
eye.AddComponent<InteractionController>();

// A crate to drag, below the canvas.
GameObject crate = Make("Crate", new Vector3(0, 0.6f, 2.5f));
crate.transform.localScale = Vector3.one * 0.4f;
crate.AddComponent<BoxCollider>();
crate.AddComponent<RealObject>();

// The painted environment, far above, seen by the canvas camera.
GameObject paintingCamera = Make("Painting Camera", new Vector3(0, 1000, 0));
paintingCamera.AddComponent<Camera>();
GameObject ball = Make("Painted Ball", new Vector3(0, 1000, 3));
ball.transform.localScale = Vector3.one * 0.5f;
ball.AddComponent<BoxCollider>();
ball.AddComponent<PaintedObject>();
ProxyObject proxy = ball.AddComponent<ProxyObject>();

// The canvas: a quad facing the player, its uvs covering the canvas camera's view.
var quad = new Mesh {
	vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) },
	uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
	triangles = new[] { 0, 1, 2, 0, 2, 3 }
};
GameObject canvasObject = Make("Canvas", new Vector3(0, 1.6f, 3), false);
canvasObject.transform.localScale = new Vector3(1.6f, 1.6f, 1);
canvasObject.AddComponent<MeshFilter>().mesh = quad;
canvasObject.AddComponent<MeshRenderer>();
canvasObject.AddComponent<MeshCollider>().sharedMesh = quad;
CanvasSurface canvas = canvasObject.AddComponent<CanvasSurface>();
canvas.rendTexCam = paintingCamera.camera;
canvasObject.SetActive(true);

// The simulation: the painted ball stands for a real one.
GameObject simulated = Make("Simulated Ball", new Vector3(0, 0.5f, 6));
SimulatedObject simulatedBall = simulated.AddComponent<SimulatedObject>();
simulatedBall.delay = 0.5f;
GameObject groupObject = Make("Simulation Group", Vector3.zero, false);
SimulationGroup group = groupObject.AddComponent<SimulationGroup>();
group.paintedSurfaces.Add(canvas);
group.RegisterNewObjectPair(proxy, simulatedBall);
groupObject.SetActive(true);

// The time puzzle: a switch to the player's right drives a platform into the puzzle's goal.
GameObject platform = Make("Platform", new Vector3(4, 0.5f, 0), false);
platform.AddComponent<BoxCollider>();
TimeObjectDriveToPlace drive = platform.AddComponent<TimeObjectDriveToPlace>();
drive.target = Make("Platform Target", new Vector3(4, 0.5f, 2)).transform;
platform.SetActive(true);
GameObject timePuzzle = Make("Time Puzzle", Vector3.zero);
timePuzzle.AddComponent<TimePuzzleManager>().timeObjects = new TimeObject[] { drive };
GameObject switchObject = Make("Switch", new Vector3(2.5f, 1, 0));
BoxCollider switchVolume = switchObject.AddComponent<BoxCollider>();
switchVolume.isTrigger = true;
switchVolume.size = new Vector3(0.5f, 2, 2);
SwitchTrigger trigger = switchObject.AddComponent<SwitchTrigger>();
trigger.simulateOnSwitchEnter = true;
trigger.manager = timePuzzle.GetComponent<TimePuzzleManager>();

// The puzzle group: its goal is where the platform stops; solving it opens the door.
GameObject goal = Make("Goal", new Vector3(4, 0.5f, 2));
BoxCollider goalVolume = goal.AddComponent<BoxCollider>();
goalVolume.isTrigger = true;
goalVolume.size = Vector3.one * 0.5f;
goal.AddComponent<WinPuzzle>().target = platform;
GameObject doorFrame = Make("Door Frame", new Vector3(6, 1, 0));
doorFrame.AddComponent<MeshRenderer>().material.color = Color.gray;
GameObject barrier = Make("Barrier", new Vector3(6, 1, 0));
PuzzleGroupWin door = Make("Door", new Vector3(6, 1, 0)).AddComponent<PuzzleGroupWin>();
door.theWins = new[] { goal.GetComponent<WinPuzzle>() };
door.theDoor = new Renderer[] { doorFrame.renderer };
door.Barrier = barrier.transform;

// The script. Look input is held back for the first 0.3 s, so the mouse only brings the
// cursor to the middle of the screen.
Hold("Mouse X", 0.05f * Screen.width / cursor.sensitivity, 10);
Hold("Mouse Y", 0.05f * Screen.height / cursor.sensitivity, 10);
Console.WriteLine("cursor brought to the middle: " + cursor.ViewportPosition);

Hold("Vertical", 1, 50);
Console.WriteLine("walked forward for 1 s: player at " + player.transform.position);

Hold("Mouse X", 5, 10);
Console.WriteLine("turned right: facing " + player.transform.forward + ", cursor " + cursor.ViewportPosition);
Hold("Mouse X", -5, 10);
Console.WriteLine("turned back: facing " + player.transform.forward + ", cursor " + cursor.ViewportPosition);

// Down onto the crate, then drag it up.
float crateY = Camera.main.WorldToViewportPoint(crate.transform.position).y;
Hold("Mouse Y", (crateY - cursor.ViewportPosition.y) / 5 * Screen.height / cursor.sensitivity, 5);
Console.WriteLine("cursor on the crate: " + cursor.ViewportPosition + ", crate at " + crate.transform.position);
Button("Fire1", true);
Hold("Mouse Y", 0.01f * Screen.height / cursor.sensitivity, 10);
Engine.Run(0.1f);
Button("Fire1", false);
Console.WriteLine("dragged the crate up and let go: crate at " + crate.transform.position + ", cursor " + cursor.ViewportPosition);

// Up onto the canvas, then drag the painted ball through it.
Hold("Mouse Y", (0.5f - cursor.ViewportPosition.y) / 5 * Screen.height / cursor.sensitivity, 5);
Button("Fire1", true);
Console.WriteLine("grabbed the painted ball through the canvas: physics step " + Time.fixedDeltaTime + " s, cursor shown " + cursor.visible);
Hold("Mouse Y", 0.01f * Screen.height / cursor.sensitivity, 10);
Engine.Frame();
Button("Fire1", false);
Console.WriteLine("dragged the painted ball up and let go: ball at " + ball.transform.position + ", cursor " + cursor.ViewportPosition);
Console.WriteLine("simulation started: physics step " + Time.fixedDeltaTime + " s, waiting out its delay " + simulatedBall.WaitingToSimulate);
Engine.Run(0.2f);
Console.WriteLine("simulation done: physics step " + Time.fixedDeltaTime + " s, waiting " + simulatedBall.WaitingToSimulate);

// Sideways into the switch, which drives the platform into the goal.
Hold("Horizontal", 1, 50);
Console.WriteLine("walked right into the switch: player at " + player.transform.position + ", platform at " + platform.transform.position);
Engine.Run(1.5f);
Console.WriteLine("platform driven to " + platform.transform.position + "; puzzle solved " + (door.theWins[0] == null)
	+ ", door " + doorFrame.renderer.material.color + ", barrier gone " + (barrier == null));
