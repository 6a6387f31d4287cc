using UnityEngine;

public class SwitchTrigger: MonoBehaviour
{
	public bool simulateOnSwitchEnter; // Does simulation occur when a switch is entered, or left
	public TimePuzzleManager manager; // The manager script of this level

	void Awake () // Initialization function
	{
		// Layer 2 lets raycasts pass through the switch.
		gameObject.layer = 2; // Set the game object's layer to "Ignore Raycast"
	}
	
	/// <summary>
	/// Any collider entering fires this, and every entry calls the manager again.
	/// </summary>
	void OnTriggerEnter (Collider theCollider) // When another object enters the trigger volume of this object...
	{
		if (simulateOnSwitchEnter) {
			manager.ForwardInput(); // ...Forward Input to the manager, if this Switch Trigger has simulation on enter...
		} else {
			manager.BackwardInput(); // ...or Backward Input, if this Switch Trigger has simulation option on exit.
		}
	}
}
