using UnityEngine;

/// <summary>
/// The player's walk: moves along the player's own facing, x sideways and y forward.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerWalk : MonoBehaviour {
	public float speed = 2f; // units per second at full input

	CharacterController controller;

	void Awake () {
		controller = GetComponent<CharacterController>();
	}

	void Update () {
		Vector2 walk = InputController.Walk;
		controller.SimpleMove(transform.rotation * new Vector3(walk.x, 0, walk.y) * speed);
	}
}
