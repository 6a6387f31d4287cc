/// <summary>
/// Three puzzle simulation states: initial, executing and final.
/// </summary>
public enum PuzzleSimulationState {
	Initial,
	Execute,
	Final
}
