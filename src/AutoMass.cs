using UnityEngine;

[RequireComponent(typeof(Rigidbody))] // Require the rigidbody component
public class AutoMass: MonoBehaviour
{
	public float density = 1f; // The density of the object in question

	void Awake () // Initialization function
	{
		// A lossy scale of (2, 1, 3) with density 1 gives mass 6. Parent scaling counts too.
		rigidbody.mass = transform.lossyScale.x*transform.lossyScale.y*transform.lossyScale.z*density;
		// ^ Set the mass to be proportional to the volume of the object. (Since Unity is a cubic world, there's no need to raise it to the power of 3)
	}
}
