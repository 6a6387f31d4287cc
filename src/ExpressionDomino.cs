using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives this rigidbody with its driver's frame-to-frame motion, scaled per axis by modifier, and
/// darkens the glow while the body lags the velocity it was given.
/// </summary>
[RequireComponent(typeof(ExpressionPhysics))] // Require the ExpressionPhysics component
public class ExpressionDomino: MonoBehaviour
{
	public bool firstDomino; // Is this the first domino? (Should the starting color be yellow or blue?)
	public ExpressionPhysics theExpression; // Represents the ExpressionPhysics for this domino

	void Awake () // On awake (level initialization)
	{
		theExpression = GetComponent<ExpressionPhysics>(); // Get the ExpressionPhysics component
	}

	void Start () // On start, after all awakes
	{
		// ExpressionPhysics starts out active, so every domino except the first has to be switched
		// off here.
		if (!firstDomino) { // If this is not the first domino
			theExpression.Deactivate(); // deactivate the ExpressionPhysics component
		}
	}

	/// <summary>
	/// A coroutine, so this domino can pass the active state on and only update the flags a frame
	/// later.
	/// </summary>
	IEnumerator OnCollisionEnter (Collision collision) // When another object collides with this one
	{
		// Get the dominoScript of the other object if the other object is a domino.
		ExpressionDomino hitDomino = collision.gameObject.GetComponent<ExpressionDomino>();

		// If the other object is a domino and this domino is activated
		if (hitDomino != null && firstDomino) {
			theExpression.Deactivate(); // Deactivate the Expression
			hitDomino.theExpression.Activate(); // Activate the other domino's Expression
			// Both dominoes get this callback for the same contact. Flipping the flags only after
			// the wait stops the hit domino from seeing itself as active and handing the state
			// straight back.
			yield return new WaitForSeconds(0); // Wait until the next frame (after all physics, brightness, and Expression calculations have finished)
			firstDomino = false; // Set this domino to deactivated
			hitDomino.firstDomino = true; // Set the other domino to the activated state
		}
	}
}
