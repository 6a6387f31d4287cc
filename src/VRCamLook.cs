using UnityEngine;
using InControl;

public class VRCamLook : MonoBehaviour
{			
	const float speed = 1.3f;	// multiplier applied to the vertical look rotation
	
	public Camera nonVRCam;	//Simple reference to a non-vr attached camera
	private float xRotVelocity;
	private float xRotTarget, xRotation;
	
	void  Awake ()
	{
		// prevent cursor from leaving screen
		Screen.showCursor = false;
		Screen.lockCursor = true;
	}
	
	void Update()
	{
		// Only a device named exactly this gets tripled input.
		xRotTarget += InputManager.ActiveDevice.RightStickY * (InputManager.ActiveDevice.Name == "FPS Keyboard/Mouse" ? 3 : 1);
		// The ±50 clamp becomes at most 65° of pitch after the speed multiplier.
		xRotTarget = Mathf.Clamp(xRotTarget, -50f, 50f);

		xRotation = Mathf.SmoothDamp(xRotation, xRotTarget, ref xRotVelocity, 0.1f);

		// Negated because a positive x rotation tilts the view down.
		nonVRCam.transform.localRotation = Quaternion.Euler(-xRotation*speed,0,0);
	}
}
