using UnityEngine;
using System.Collections;

public class SimulatedObject : MonoBehaviour {

	/// <summary>
	/// Set to true when the script has started but is waiting for the delay time to start.
	/// </summary>
	public bool WaitingToSimulate {
		get;
		private set;
	}
	
	public virtual bool IsSimulating {
		get {
			return false;
		}
	}
	
	[HideInInspector]
	public SimulationGroup simulationGroup;

	/// <summary>
	/// What order to start simulation in.
	/// </summary>
	public float order;
	
	/// <summary>
	/// The delay in seconds after objects order comes up for simulation
	/// </summary>
	public float delay;
	
	/// <summary>
	/// Should this object be hidden while it's simulating?
	/// </summary>
	public bool hideWhileSimulating;
	
	/// <summary>
	/// Set in runtime creation, we need a link back to the proxy
	/// </summary>
	[HideInInspector]
	public ProxyObject proxy;
	
	/// <summary>
	/// Start to simulate using the speed of the simulation.
	/// </summary>
	/// <param name="simulationSpeed">Simulation speed.</param>
	public void StartSimulation (float simulationSpeed) {
		
		if(hideWhileSimulating && GetComponent<Renderer>()){
			renderer.enabled = false;
		}
		
		// Started by name so StopSimulation can stop it by name.
		StartCoroutine ("DoSimulate", simulationSpeed);
	}
	
	/// <summary>
	/// Stop simulation
	/// </summary>
	public void StopSimulation () {
		
		if(hideWhileSimulating && GetComponent<Renderer>()){
			renderer.enabled = true;
		}
		
		StopCoroutine ("DoSimulate");
		// OnSimulationEnd runs here even if the coroutine never started or already ended, so it
		// can be called twice.
		OnSimulationEnd ();
	}
	
	IEnumerator DoSimulate (float simulationSpeed) {
		WaitingToSimulate = true;
		
		OnSimulationAwake ();
		
		if(delay > 0f){
			// The delay is scaled by speed. For example, a 2 s delay at speed 2 waits 1 s.
			yield return new WaitForSeconds (delay/simulationSpeed);
		}
		
		OnSimulationStart (simulationSpeed);
		
		WaitingToSimulate = false;
		
		
		// Runs at least one update even when IsSimulating is false, which it always is in this
		// base class.
		do {
			OnSimulationUpdate (simulationSpeed);
			yield return new WaitForFixedUpdate();
		} while( IsSimulating );
		
		OnSimulationEnd ();
	}

	public virtual void OnSimulationAwake () {
		
	}
	
	public virtual void OnSimulationStart (float simulationSpeed) {
		Debug.Log (Time.time);
	}
	
	public virtual void OnSimulationUpdate (float simulationSpeed) {
		
	}
	
	public virtual void OnSimulationEnd () {
		
	}
}
