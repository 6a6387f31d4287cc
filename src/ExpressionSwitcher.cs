using UnityEngine;

/// <summary>
/// Mirrors the block's driven motion while the dot is inside the trigger. Each enter is undone by
/// the matching exit, since a second negation restores the modifier.
/// </summary>
public class ExpressionSwitcher: MonoBehaviour
{
	public GameObject dot; // The object that triggers the Enter/Exit functions
	public ExpressionPhysics block; // The block that will be modified by this switcher

	void OnTriggerEnter(Collider other) // When another object enters the trigger volume
	{
		if (other.gameObject == dot) { // If that object is the dot
			// expressionColor only reaches the glow through ExpressionPhysics.Update, and only
			// while the block is active.
			block.expressionColor = Color.yellow; // Change the color of the object to yellow
			block.modifier = new Vector3(block.modifier.x*-1f, // Negate the modifier
			                             block.modifier.y*-1f,
			                             block.modifier.z*-1f);
		}
	}

	void OnTriggerExit(Collider other) // When another object leaves the trigger volume
	{
		if (other.gameObject == dot) { // Same as above function, but instead of changing the object to yellow...
			block.expressionColor = (Color.cyan + Color.blue)/2f; // ...change it back to cyan
			block.modifier = new Vector3(block.modifier.x*-1f, // Negate the modifier
			                             block.modifier.y*-1f,
			                             block.modifier.z*-1f);
		}
	}
}
