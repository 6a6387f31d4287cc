using UnityEngine;

public class BasenjiMath {
	public static float GeometricMean(float a, float b, float c, float w1, float w2, float w3) {
		// Weights summing to zero divide by zero, and a negative base with a fractional weight
		// gives NaN.
		return Mathf.Pow((Mathf.Pow(a, w1) * Mathf.Pow(b, w2) * Mathf.Pow (c,w3)), 1.0f/(w1 + w2 + w3));
	}


	// Takes angle, returns a new angle comparative to the new proportions
	public static float angleProportion(float angle, float proportion) {
		// First convert angle to length to avoid trigonometric weirdness

		// Set up a triangle with an adjacent side of 1. Relevant length = tan(angle)
		// Note functions in terms of radians
		float angdist = Mathf.Tan(angle*Mathf.Deg2Rad);

		// Scales the tangent, not the angle: 45° by 0.5 gives about 26.57°, not 22.5°.
		float propdist = angdist * proportion;

		float propangle = Mathf.Atan(propdist);

		return propangle*Mathf.Rad2Deg;
	}
}
