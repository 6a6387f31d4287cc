using UnityEngine;
using System.Collections;
using System.Collections.Generic;
	
/// <summary>
/// The object stays kinematic and still until StartSim, then drives itself to the target's position
/// and rotation.
/// </summary>
[RequireComponent(typeof(Rigidbody))] // Require the rigidbody component
public class TimeObjectDriveToPlace: TimeObject
{
	public float moveSpeed = 2f; // The speed in which the object moves to reach its destination
	public float turnSpeed = 0.05f; // The speed in which the object turns to reach its target destination
	public Transform target; // Represents the target preset destination of the object
	
	private Vector3 startPosition; // The position when this object is initialized
	private Quaternion startRotation; // The rotation when this object is intialized

	void Awake () // Initialization function
	{
		rigidbody.isKinematic = true; // Disable physics
		rigidbody.useGravity = false; // Disable gravity
		startPosition = transform.position; // Save the start position
		startRotation = transform.rotation; // Save the start rotation
	}

	public override void StartSim() // Overriden from the Time Object class
	{
		rigidbody.isKinematic = false; // Enable physics
		// The target position is fixed when the simulation starts, but its rotation is read again
		// every frame.
		StartCoroutine(goTo(target.position)); // Start the simulation
	}

	public override void StopSim() // Overriden from the Time Object class
	{
		StopAllCoroutines(); // Stop the simulation
		rigidbody.isKinematic = true; // Disable physics
	}

	/// <summary>
	/// Only the pose is restored. isKinematic is left as StartSim or StopSim set it.
	/// </summary>
	public override void ResetState() // Overriden from the Time Object class
	{
		StopAllCoroutines(); // Stop the simulation
		transform.position = startPosition; // Set the position to the start position
		transform.rotation = startRotation; // Set the rotation to the start rotation
	}

	public IEnumerator goTo (Vector3 position) // Co-routine (parallel function) which makes the object move to a specified position
	{
		rigidbody.useGravity = false; // Disable gravity
		yield return null; // Wait until the next frame
		float timePassed = 0f; // Time passed is the time since the co-routine started
		while (Vector3.Distance(transform.position, position) > 0.01f) { // Loop until the object is within a small distance of the target
			// The body moves at a constant speed but never past the distance left in a physics step, so
			// the last step lands on the target; collisions deflect it for one step only.
			rigidbody.velocity = Vector3.Normalize(position - transform.position)*Mathf.Min(moveSpeed, Vector3.Distance(transform.position, position)/Time.deltaTime); // Move goTowards the target(Drive On)
			// The blend grows with elapsed time: at 0.05 it reaches 1 after 20 s, but it compounds
			// sooner because each step starts from the current rotation.
			transform.rotation = Quaternion.Lerp(transform.rotation, target.transform.rotation, timePassed*turnSpeed); // Lerp (eases) the rotation towards the target rotation
			timePassed += Time.deltaTime; // Increment the time passed using delta time (procedural, time-sensitive)
			yield return new WaitForFixedUpdate(); // Wait until the next physics step is done, so each step gets its own velocity
		}

		// Stops the body coasting past the target. It stays non-kinematic.
		rigidbody.velocity = Vector3.zero; // Object stops
	}
}
