/// <summary>
/// Lists four examination phases: none, entering, examining and exiting.
/// </summary>
public enum ExamState {
	None, Entering, Examining, Exiting
};
