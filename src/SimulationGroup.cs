using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[AddComponentMenu("Puzzles/SimulationGroup")]
public class SimulationGroup : MonoBehaviour {
	// SimulationGroups act as a container to maintain a group of simulated objects
	// 
	// SimulationGroups create a collection of SimulatedObjects called simulatedObjects
	// These objects are maintained in the scene, but aren't rendered. Each simulation object contains a RigidBody component with the
	// Kinematic property cleared, so those objects participate in the Unity physics environment.
	// 
	// Conceptually, paired ProxyObjects mirror simulatedObjects in the scene.
	//
	// Simulations run from ProxyObject to SimulatedObject:
	// 1. ProxyObjects are stored on painted surfaces
	// 2. On painted surface interaction stop, simulation begins
	// 3. SimulatedObjects are in their initial position (as they appear in the environment)
	// 4. ProxyObject properties initialize the simulation
	// 5. Simulation completes, stopping either naturally or at timeout. The ProxyObject and SimulatedObject are in different situations.
	// 6. SimulatedObject properties update the ProxyObject with the results


	public float simulationSpeed = 10f;
	public float timeout = 10f;			// In simulated seconds

	public float paintedEnvironmentYOffset = 1000f;

	public List<CanvasSurface> paintedSurfaces = new List<CanvasSurface>();
	
	[HideInInspector]	// Automatically populated by painting environment
	public List<SimulatedObject> simulatedObjects = new List<SimulatedObject>();

	[HideInInspector]	// Automatically populated by painting environment
	public List<ProxyObject> proxyObjects = new List<ProxyObject>();

	private float cachedFixedDeltaTime;
	private List<SimulatedObject> simulatedObjectsOrdered = new List<SimulatedObject>();

	/// <summary>
	/// Both halves are required. The pair is linked both ways and appended, so registering the same
	/// pair twice lists it twice.
	/// </summary>
	public void RegisterNewObjectPair(ProxyObject proxyObject, SimulatedObject simulatedObject) {
		if(simulatedObject == null || proxyObject == null) {
			Debug.LogError("Must specify both a SimulatedObject and a ProxyObject");
			return;
		}

		proxyObject.simulationGroup = this;
		proxyObject.simulatedObject = simulatedObject;
		this.proxyObjects.Add(proxyObject);

		simulatedObject.simulationGroup = this;
		simulatedObject.proxy = proxyObject;
		this.simulatedObjects.Add(simulatedObject);
	}

	void Start () {
		cachedFixedDeltaTime = Time.fixedDeltaTime;

		// The run order is fixed here: sorted by order, with nulls dropped. Pairs registered after
		// Start never enter this list and never simulate.
		simulatedObjectsOrdered = simulatedObjects.Where(o => o != null).OrderBy(g => g.order).ToList();

		foreach (var proxy in proxyObjects) {
			if(proxy == null) continue;

			// Proxies get the negated offset, e.g. -1000 with the default
			// paintedEnvironmentYOffset.
			proxy.worldOffset = -paintedEnvironmentYOffset;
		}
	}

	void OnEnable () {
		if(Application.isPlaying && paintedSurfaces.Count == 0) {
			Debug.LogError("Simulation Group has no Painted Surfaces associated with it. Nothing will simulate.", gameObject);
		}

		foreach (var surface in paintedSurfaces) {
			surface.InteractionEnded += HandleInteractionEnded;
			surface.InteractionBegan += HandleInteractionBegan;
		}
	}

	void OnDisable () {
		foreach (var surface in paintedSurfaces) {
			surface.InteractionEnded -= HandleInteractionEnded;
			surface.InteractionBegan -= HandleInteractionBegan;
		}
	}

	private void HandleInteractionBegan (Vector3 pos) {
		// Stopping by name only works because DoSimulate is started by name. Cleanup also restores
		// the physics step before the next run.
		this.StopCoroutine("DoSimulate");
		this.CleanupSimulation();
	}

	private void HandleInteractionEnded (Vector3 pos) {
		Simulate();
	}

	public void Simulate () {
		this.StartCoroutine("DoSimulate");
	}

	private IEnumerator DoSimulate() {
		// Time.fixedDeltaTime is global, so every script sees the shorter step until cleanup; e.g.
		// 0.02 / 10 = 0.002.
		Time.fixedDeltaTime = cachedFixedDeltaTime / simulationSpeed;
		foreach (var obj in simulatedObjectsOrdered) {
			obj.StartSimulation(simulationSpeed);
		}

		float time = 0;
		yield return new WaitForFixedUpdate();
		while(true) {
			// Each step adds the step times the speed, which is the cached step. With 0.02 and a
			// timeout of 10, that ends after about 500 steps.
			time += Time.fixedDeltaTime * simulationSpeed;

			var simulating = false;
			foreach (var obj in simulatedObjectsOrdered) {
				if(obj.IsSimulating || obj.WaitingToSimulate) {
					simulating = true;
				}
			}
			
			if(!simulating || time > this.timeout) {
				break;
			}

			yield return new WaitForFixedUpdate();
		}

		// Reached on both a natural stop and a timeout, so the global step is restored at the end
		// of every completed run.
		CleanupSimulation();
	}

	private void CleanupSimulation() {
		foreach (var obj in simulatedObjectsOrdered) {
			obj.StopSimulation();
		}
		
		Time.fixedDeltaTime = cachedFixedDeltaTime;
	}
}
