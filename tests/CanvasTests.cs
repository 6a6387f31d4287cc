/*
 * Drives the canvas, painted-object and simulation-group components through the Scene helpers, the
 * stub Input and Engine.Frame or Engine.Run, then checks their side effects. The painted tests
 * share the layout built by PaintedScene: a cursor camera at the origin, a 2x2 quad at z 3 whose
 * capture camera sits at y 1000, and a painted ball near that camera. The Sim type records when it
 * starts and ends, so simulation order, delay and timeout can be read back as game time. Several
 * tests check that Time.fixedDeltaTime returns to its resting value once an interaction or
 * simulation ends.
 */
using UnityEngine;
using Xunit;

public class CanvasTests : Scene {
	// Simulates for runFor seconds once started, and notes when it started and ended.
	public class Sim : SimulatedObject {
		/// <summary>
		/// This field is static, so ranks keep counting across every Sim and every test; only the
		/// difference between two ranks is compared.
		/// </summary>
		static int starts;
		public float runFor, started = -1, ended = -1;
		public int rank;
		/// <summary>
		/// A Sim simulates from OnSimulationStart until runFor seconds of game time have passed,
		/// and never before it has started.
		/// </summary>
		public override bool IsSimulating { get { return started >= 0 && Time.time < started + runFor; } }
		public override void OnSimulationStart (float speed) { started = Time.time; rank = ++starts; }
		public override void OnSimulationEnd () { ended = Time.time; }
	}

	GuiCursor cursor;
	CanvasSurface canvas;
	PaintedObject ball;

	// The main camera facing a canvas whose camera looks at a painted ball far above.
	void PaintedScene (Vector3 ballPosition) {
		cursor = Eye(Vector3.zero);
		cursor.gameObject.AddComponent<InteractionController>();
		Camera painter = Make("painter", new Vector3(0, 1000, 0)).AddComponent<Camera>();
		ball = Box("ball", ballPosition).AddComponent<PaintedObject>();
		// The surface's components are added before SetActive(true), so rendTexCam and textureSize
		// are already set when it becomes active.
		GameObject surface = Make("canvas", new Vector3(0, 0, 3), false);
		surface.transform.localScale = new Vector3(2, 2, 1);
		surface.AddComponent<MeshFilter>().mesh = Quad();
		surface.AddComponent<MeshRenderer>();
		surface.AddComponent<MeshCollider>().sharedMesh = Quad();
		canvas = surface.AddComponent<CanvasSurface>();
		canvas.rendTexCam = painter;
		canvas.textureSize = 256;
		surface.SetActive(true);
	}

	Sim NewSim (float order, float delay, float runFor) {
		Sim sim = Make("sim", Vector3.zero).AddComponent<Sim>();
		sim.order = order;
		sim.delay = delay;
		sim.runFor = runFor;
		return sim;
	}

	SimulationGroup Group (params Sim[] sims) {
		GameObject go = Make("group", Vector3.zero, false);
		SimulationGroup group = go.AddComponent<SimulationGroup>();
		// A surface is linked only when PaintedScene built one; the timeout and pairing tests run
		// without a canvas.
		if(canvas) group.paintedSurfaces.Add(canvas);
		foreach(Sim sim in sims) group.RegisterNewObjectPair(Make("proxy", Vector3.zero).AddComponent<ProxyObject>(), sim);
		go.SetActive(true);
		Engine.Frame();
		return group;
	}

	void Click (bool down) {
		Input.SetButton("Fire1", down);
		Engine.Frame();
	}

	[Fact]
	public void CanvasSurfaceSetsUpItsRenderTextureAndMaterial () {
		PaintedScene(new Vector3(0, 1000, 3));
		RenderTexture first = canvas.renderTexture;
		Assert.Equal(256, first.width);
		Assert.Same(first, canvas.rendTexCam.targetTexture);
		Assert.Same(first, canvas.material.mainTexture);
		Assert.Same(canvas.material, canvas.renderer.sharedMaterial);
		Assert.Equal("Self-Illumin/Diffuse", canvas.material.shader.name);
		Assert.False(canvas.rendTexCam.enabled);
		// Calling setup again replaces the texture. The local first still holds a non-null
		// reference, so the check relies on the overloaded == to report the old texture as null;
		// Assert.Null would not do that.
		canvas.SetupRenderTexture();
		Assert.True(first == null);
		Assert.Same(canvas.renderTexture, canvas.rendTexCam.targetTexture);
		// A surface with no capture camera runs its frames without an error.
		var errors = new System.IO.StringWriter();
		// Console.Error is redirected for one frame of a CanvasSurface with no rendTexCam, and
		// restored before the assert, which expects nothing to have been written.
		System.IO.TextWriter stderr = System.Console.Error;
		System.Console.SetError(errors);
		Make("bare", Vector3.zero).AddComponent<CanvasSurface>();
		Engine.Frame();
		System.Console.SetError(stderr);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void DraggingThroughTheCanvasMovesThePaintedObject () {
		PaintedScene(new Vector3(0, 1000, 3));
		float began = 0, ended = 0;
		canvas.InteractionBegan += p => began = p.z;
		canvas.InteractionEnded += p => ended = p.z;
		// The press starts a grab: the begin point has z 3, the cursor hides and the ball is no
		// longer kinematic.
		Click(true);
		Assert.Equal(3, began, 3);
		Assert.False(cursor.visible);
		Assert.False(ball.rigidbody.isKinematic);
		Input.SetAxis("Mouse Y", 1);
		Frames(10);
		Input.SetAxis("Mouse Y", 0);
		Engine.Frame();
		Click(false);
		float rise = ball.transform.position.y - 1000;
		Assert.True(rise > 0.1f);
		Assert.Equal(3, ended, 3);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.True(cursor.visible);
		Assert.Equal(10, cursor.sensitivity, 4);
		// On release the cursor follows the rise: a rise of 0.6 gives a viewport y of 0.5 + 0.6 /
		// 6 = 0.6.
		Assert.Equal(0.5f + rise / 6, cursor.ViewportPosition.y, 3);
	}

	[Fact]
	public void CanvasGrabsNothingWhenEverySampleMisses () {
		// At x 2.5 the ball is missed by every sample. The press then only lowers sensitivity to 7
		// while held, and the release restores 10 without raising InteractionBegan.
		PaintedScene(new Vector3(2.5f, 1000, 3));
		bool raised = false;
		canvas.InteractionBegan += p => raised = true;
		cursor.visible = true;
		Click(true);
		Assert.True(cursor.visible);
		Assert.Equal(7, cursor.sensitivity, 4);
		Click(false);
		Assert.False(raised);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.Equal(10, cursor.sensitivity, 4);
	}

	[Fact]
	public void PaintedObjectSwitchesBetweenActiveOffAndPhysical () {
		GameObject go = Make("painted", Vector3.zero, false);
		// The emission starts as cyan (0, 1, 1). The asserts below read the channel each mode
		// changes: r becomes 0.25 when physical, g becomes 1 when active and g becomes 0.25 when
		// deactivated.
		go.AddComponent<MeshRenderer>().material.SetColor("_Emission", Color.cyan);
		go.AddComponent<BoxCollider>();
		PaintedObject painted = go.AddComponent<PaintedObject>();
		go.SetActive(true);
		Rigidbody body = go.rigidbody;
		Assert.True(body.isKinematic && !body.useGravity);
		painted.makePhysical();
		Assert.True(body.useGravity && !body.isKinematic);
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Equal(0.25f, go.renderer.material.GetColor("_Emission").r);
		painted.activateObject();
		Assert.True(body.isKinematic && !body.useGravity);
		Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
		Assert.Equal(1, go.renderer.material.GetColor("_Emission").g);
		painted.deActivateObject();
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Equal(0.25f, go.renderer.material.GetColor("_Emission").g);
		painted.OnInteractionBegin(Vector3.zero);
		Assert.True(body.isKinematic);
	}

	[Fact]
	public void PaintedObjectInteractionAndItsEndEvent () {
		PaintedObject painted = Box("painted", Vector3.zero).AddComponent<PaintedObject>();
		GameObject near = Make("near", Vector3.zero), far = Make("far", Vector3.zero);
		// Two event components sit on one object, with the near target 0.05 away and the far one 1
		// away. Only the near one's turnoff is expected to be switched off when the interaction
		// ends.
		foreach(GameObject turnoff in new[] { near, far }) {
			PaintedObjectEvents events = painted.gameObject.AddComponent<PaintedObjectEvents>();
			events.turnoff = turnoff;
			events.target = Make("target", new Vector3(turnoff == near ? 0.05f : 1, 0, 0)).transform;
		}
		int ends = 0;
		PaintedObject.PaintedInteractionEnd count = () => ends++;
		// The event is static, so the handler is removed before the asserts run; a failing assert
		// then leaves no extra handler behind for other tests.
		PaintedObject.onPaintedInteractionEnd += count;
		Engine.Frame();
		painted.OnInteractionBegin(Vector3.zero);
		Assert.False(painted.rigidbody.isKinematic);
		// While held, the step is 0.001 s with 30 solver iterations. Afterwards it is 0.02 s with
		// 7 iterations, not the 6 that Physics.Reset sets.
		Assert.Equal(new[] { 0.001f, 30 }, new[] { Time.fixedDeltaTime, Physics.solverIterationCount });
		painted.OnInteraction(new Vector3(0, 0.05f, 0));
		// An offset of 0.05 upward gives a y velocity of 2.5, which is 50 times the offset.
		Assert.Equal(2.5f, painted.rigidbody.velocity.y, 4);
		painted.OnInteractionEnd(Vector3.zero);
		PaintedObject.onPaintedInteractionEnd -= count;
		Assert.Equal(1, ends);
		Assert.True(painted.rigidbody.isKinematic);
		Assert.Equal(new[] { 0.02f, 7 }, new[] { Time.fixedDeltaTime, Physics.solverIterationCount });
		Assert.False(near.activeSelf);
		Assert.True(far.activeSelf);
	}

	[Fact]
	public void ReleaseOnACanvasRunsTheSimulationInOrderAndAGrabStopsIt () {
		PaintedScene(new Vector3(0, 1000, 3));
		// The Sims are created out of order: order 2, order 1, then order 0 with delay 1. First
		// must start just before second, and delayed must still be waiting right after the
		// release.
		Sim second = NewSim(2, 0, 5), first = NewSim(1, 0, 5), delayed = NewSim(0, 1, 5);
		Group(second, first, delayed);
		Click(true);
		Click(false);
		Assert.Equal(0.002f, Time.fixedDeltaTime, 5);
		Assert.Equal(first.rank + 1, second.rank);
		Assert.True(delayed.WaitingToSimulate);
		Engine.Run(0.2f);
		// The delay of 1 shows up as roughly 0.1 s of game time between the starts.
		Assert.InRange(delayed.started - second.started, 0.09f, 0.13f);
		Click(true);
		Assert.True(second.ended >= second.started);
		Assert.Equal(0.001f, Time.fixedDeltaTime);
	}

	[Fact]
	public void SimulationGroupTimesOutAndRestoresTheStep () {
		Sim endless = NewSim(0, 0, 100);
		SimulationGroup group = Group(endless);
		// A timeout of 1 ends a 100 s Sim. It is still running after 0.06 s and has ended between
		// 0.1 and 0.2 s, with the step back at 0.02.
		group.timeout = 1;
		group.Simulate();
		Engine.Run(0.06f);
		Assert.Equal(0.002f, Time.fixedDeltaTime, 5);
		Assert.Equal(-1, endless.ended);
		Engine.Run(0.1f);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.InRange(endless.ended, 0.1f, 0.2f);
	}

	[Fact]
	public void SimulationGroupNeedsBothHalvesOfAPair () {
		Sim sim = NewSim(0, 0, 1);
		SimulationGroup group = Group();
		// With a null proxy the pair is dropped: neither list gains an entry and the Sim gets no
		// group.
		group.RegisterNewObjectPair(null, sim);
		Assert.Empty(group.simulatedObjects);
		Assert.Empty(group.proxyObjects);
		Assert.Null(sim.simulationGroup);
	}
}
