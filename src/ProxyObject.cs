/*
 * Holds inspector-hidden links to a simulation group, a simulated object and a world offset.
 */
using UnityEngine;

[AddComponentMenu("Puzzles/Proxy Object")]
public class ProxyObject : MonoBehaviour {

	[HideInInspector]
	public SimulationGroup simulationGroup;
	[HideInInspector]
	public SimulatedObject simulatedObject;

	[HideInInspector]
	public float worldOffset;
}
