/// <summary>
/// Identifies which of three orb kinds an orb is.
/// </summary>
public enum OrbType {
	Bertram,
	Father,
	Katie
}
