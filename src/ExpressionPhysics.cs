using UnityEngine;

[RequireComponent(typeof(Rigidbody))] // Require the physics component
public class ExpressionPhysics : MonoBehaviour
{
	public Color expressionColor; // Represents the color component of the current expression
	public Transform driver; // Represents the position-driver component of the current expression

	/// <summary>
	/// A zero component makes the block ignore the driver on that axis.
	/// </summary>
	public Vector3 modifier; // Represents the positive/negative way this clock component ticks for the current expression
	                         // (all three components are expressed as a vector with either 1 or -1 values)

	private Vector3 lastPositionDriver; // stores the last position of the driver (which is not a rigidbody)
	private Vector3 virtualVelocity; // The velocity of the driver, found from its change in position
	private Vector3 expectedVelocity; // The velocity this object was given last frame
	private float driverBounds; // Half the width of the driver
	private float velDif; // How far the real velocity may fall behind the expected velocity before the object darkens
	private float cyanToBlack; // How far the glow has faded from the expression color towards black (0 to 1)
	private bool isActive = true; // Is this expression currently active?

	void Awake () // When this object is intialized
	{
		// Reading collider.material gives this collider its own material instance, so the low
		// friction stays local to this object.
		collider.material.dynamicFriction = 0.001f; // Set the friction of object's collision to near zero (so it can be pushed by player)
		rigidbody.WakeUp(); // Wake the rigidbody up (in case it's sleeping, as all rigidbodies are initialized in a sleeping state)
		expressionColor = (Color.cyan + Color.blue)/2f; // Set the color
		renderer.material.SetColor("_Emission", expressionColor); // Set the emission color (glow) to the same color

		driverBounds = driver.renderer.bounds.extents.x; // Get the half width of the driver
		// A driver 1 unit wide has half width 0.5, so the block may lose up to 4 units/s of speed
		// before it darkens.
		velDif = driverBounds*8f; // Set the allowed velocity difference relative to the driver's size

		// With a driver of mass 2 the block weighs 2000, so ordinary bodies barely deflect it.
		rigidbody.mass = driver.rigidbody.mass*1000f; // Set the mass to be very high, to accommodate for the driver's velocity

		lastPositionDriver = driver.transform.position; // Updates the last position of the driver by storing it into a variable

		rigidbody.isKinematic = false; // Disables kinematic status, which disables physics
	}

	void Update () // Updates every frame
	{
		if (isActive) { // Only drive the object while the expression is active
			rigidbody.WakeUp(); // Sets the Rigidbody to an "awake" state, in case it goes to sleep frequently

			// Vector3.Slerp clamps the blend to 0..1, so a cyanToBlack slightly past 1 or below 0
			// still gives black or the full expression color.
			Vector3 fadedColor = Vector3.Slerp(new Vector3(expressionColor.r, expressionColor.g, expressionColor.b), Vector3.zero, cyanToBlack); // Blend the expression color towards black
			Color glowColor = new Color(fadedColor.x, fadedColor.y, fadedColor.z, 1f);

			// Only speeds are compared, not directions: last frame's requested speed against what
			// the physics step left.
			if (expectedVelocity.magnitude - rigidbody.velocity.magnitude > velDif) { // If the object is being held back
				renderer.material.SetColor("_Emission", glowColor);
				if (cyanToBlack < 1f) {
					// A full fade to black takes 0.25 s, and the way back (rate 5) takes 0.2 s.
					cyanToBlack += Time.deltaTime*4f; // Fade towards black
				}
			} else {
				if (cyanToBlack > 0f) {
					cyanToBlack -= Time.deltaTime*5f; // Fade back towards the expression color
				}
				renderer.material.SetColor("_Emission", glowColor);
			}

			// A driver moving 0.1 units in a 0.02 s frame gives 5 units/s.
			virtualVelocity = (driver.transform.position - lastPositionDriver)/Time.deltaTime; // Virtual velocity is found by dividing the change in position of the driver (the velocity)
			                                                                                   // by the time difference (Time.deltaTime)

			lastPositionDriver = driver.transform.position; // Updates the last position of the driver to be used to find the virtual velocity next frame

			// Velocity is overwritten every frame, so a collision holds the block back for one
			// step at most.
			rigidbody.velocity = new Vector3(virtualVelocity.x*modifier.x,
			                                 virtualVelocity.y*modifier.y,
			                                 virtualVelocity.z*modifier.z);

			// The true velocity of the rigidbody is set to the virtual velocity
			// (in other words, the rigidbody's velocity is set to the velocity of the driver, the position-governing component of the Expression)

			expectedVelocity = new Vector3(virtualVelocity.x*modifier.x,
			                               virtualVelocity.y*modifier.y,
			                               virtualVelocity.z*modifier.z); // Store the velocity the object should have
		}
	}

	public void Deactivate()
	{
		isActive = false; // Mark the expression as inactive
		renderer.material.SetColor("_Emission", Color.grey*0.4f); // Set the color of this object to a dark grey
		// Kinematic, and no longer steered by Update, the block stays where it stopped.
		rigidbody.isKinematic = true; // Enable kinematic status, disabling physics
	}

	public void Activate()
	{
		// Restarting from the current driver position keeps the motion made while inactive from
		// counting as a single frame's jump.
		lastPositionDriver = driver.transform.position; // Updates the last position of the driver by storing it into a variable. This is used for velocity calculation.
		isActive = true; // Mark the expression as active
		renderer.material.SetColor("_Emission", (Color.cyan + Color.blue)/2f); // Set the color of this object to its expression color
		rigidbody.isKinematic = false; // Disable kinematic status, enabling physics
	}
}
