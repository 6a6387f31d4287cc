using UnityEngine;

/// <summary>
/// The level's time puzzle: SwitchTrigger runs its TimeObjects forward or back.
/// </summary>
public class TimePuzzleManager : MonoBehaviour {
	public TimeObject[] timeObjects; // The time objects of this level

	public void ForwardInput () {
		foreach(TimeObject timeObject in timeObjects) {
			timeObject.StartSim();
		}
	}

	public void BackwardInput () {
		foreach(TimeObject timeObject in timeObjects) {
			timeObject.StopSim();
			timeObject.ResetState();
		}
	}
}
