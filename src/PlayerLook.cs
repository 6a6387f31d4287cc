using UnityEngine;

/// <summary>
/// The player's mouselook: turns the player about the vertical axis. Pitch is VRCamLook's.
/// </summary>
public class PlayerLook : MonoBehaviour {

	void Update () {
		transform.rotation = Quaternion.Euler(0, InputController.Look.x, 0) * transform.rotation;
	}
}
