/// <summary>
/// Names the two endpoints of a portable's movement: hand or surface.
/// </summary>
public enum PortableMovementEndpoint {
	Hand, Surface
}
