using UnityEngine;

/// <summary>
/// One puzzle's goal, on a trigger. When the target enters, the puzzle is solved and this script
/// destroys itself, which is what PuzzleGroupWin waits for.
/// </summary>
public class WinPuzzle : MonoBehaviour {
	public GameObject target; // The object that solves this puzzle

	void OnTriggerEnter (Collider other) {
		if(other.gameObject == target) {
			Destroy(this);
		}
	}
}
