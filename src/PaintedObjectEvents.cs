/*
 * After any painted drag ends, deactivates turnoff if this object sits within 0.1 units of target.
 */
using UnityEngine;

public class PaintedObjectEvents : MonoBehaviour {
	public Transform target;
	public GameObject turnoff;
	
	void OnEnable () {
		PaintedObject.onPaintedInteractionEnd += OnPaintedInteractionEnd;
	}
	
	/// <summary>
	/// Unsubscribing stops the static event from calling disabled instances.
	/// </summary>
	void OnDisable () {
		PaintedObject.onPaintedInteractionEnd -= OnPaintedInteractionEnd;	
	}

	void OnPaintedInteractionEnd () {
		if(Vector3.Distance(transform.position,target.position) < .1 && turnoff){
			turnoff.SetActive (false);
		}
	}
}
