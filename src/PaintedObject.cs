/*
 * Drives a rigidbody that stays kinematic and gravity-free while on, turns dynamic while dragged,
 * and follows velocities computed from drag displacement. activateObject, makePhysical and
 * deActivateObject switch between the on state, a gravity-driven state and a frozen off state,
 * marking both off states with a dimmed emission color. Ending a drag raises a static event shared
 * by all instances.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
[AddComponentMenu("Puzzles/Painted Object")]
public class PaintedObject : MonoBehaviour {
	
	public delegate void PaintedInteractionEnd();
	
	static public event PaintedInteractionEnd onPaintedInteractionEnd;
	
	public bool beingDragged;
	
	bool currentlyOn = true;
	
	float initialTimeStep;
	float angularDragStart;
	float dragStart;
	
	Renderer[] theRens;
	Color startColor;

	RigidbodyConstraints myConstraints;

	void Awake(){

		myConstraints = rigidbody.constraints;
		initialTimeStep = Time.fixedDeltaTime;
		Physics.minPenetrationForPenalty = 0;
		
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		if(GetComponent<Collider>()){
			collider.material.bounciness = 0f;
		}
		
		theRens = GetComponentsInChildren<Renderer>();
		
		// Get default color
		foreach(Renderer theRen in theRens){
			if(theRen.material.HasProperty("_Emission")){
				// With several emissive renderers, startColor ends up as the last one's color and
				// is restored to all of them.
				startColor = theRen.material.GetColor("_Emission");
			}
		}
	}
	
	public void activateObject(){
		currentlyOn = true;
		
		rigidbody.useGravity = false;
		
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		rigidbody.isKinematic = true;
		
		if(theRens != null)
			foreach(Renderer theRen in theRens){
				if(theRen.material.HasProperty("_Emission")){
					theRen.material.SetColor("_Emission",startColor);
				}
			}
	}
	
	public void makePhysical(){
		currentlyOn = false;
		rigidbody.useGravity = true;
		
		rigidbody.isKinematic = false;
		rigidbody.constraints = myConstraints;
		
		foreach(Renderer theRen in theRens){
			if(theRen.material.HasProperty("_Emission")){
				theRen.material.SetColor("_Emission",Color.gray/2f);
			}
		}
	}
	
	public void deActivateObject(){
		currentlyOn = false;

		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		rigidbody.constraints = myConstraints;
		
		if(theRens != null)
		foreach(Renderer theRen in theRens){
			if(theRen.material.HasProperty("_Emission")){
				theRen.material.SetColor("_Emission",Color.gray/2f);
			}
		}
	}

	public virtual void OnInteractionBegin(Vector3 worldPoint){
		if(currentlyOn){
			rigidbody.isKinematic = false;
			
			// These are global settings: a 0.001 s step gives 1000 physics steps per second for
			// the whole scene until OnInteractionEnd restores the step captured in Awake.
			Time.fixedDeltaTime = .001f;
			Physics.solverIterationCount = 30;
		}
	}
	
	public virtual void OnInteractionEnd(Vector3 worldPoint){
		if(currentlyOn){
			if(onPaintedInteractionEnd != null)
				onPaintedInteractionEnd ();
			
			rigidbody.isKinematic = true;
			
			Time.fixedDeltaTime = initialTimeStep;
			
			Physics.solverIterationCount = 7;
		}
	}
	
	public virtual void OnInteraction(Vector3 inputVelocity){
		if(currentlyOn){
			// Turns displacement into velocity: 0.05 units over a 0.02 s frame gives 2.5 units per
			// second.
			Vector3 velocity = inputVelocity / Time.deltaTime;
			
			rigidbody.velocity=velocity;
		}
	}
}
