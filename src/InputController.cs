/*
 * Sets up InControl with one keyboard-and-mouse profile device and updates it every frame, then
 * exposes static Action, Look and Walk readings for other scripts to poll.
 */
using UnityEngine;
using InControl;


public class InputController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InputManager.Setup();
		InputManager.AttachDevice( new UnityInputDevice( new FPSProfile() ) );
		InputManager.OnActiveDeviceChanged += device => {
			Debug.Log( device.Name ); }; 
	}
	
	// Update is called once per frame
	void Update () {
		InputManager.Update();
	}

	public static bool Action {
		get {
			// The joystick axis counts only above 0.8, while the mouse counts only on the frame
			// the left button goes down.
			bool action1 = Input.GetAxisRaw("Joystick Action") > 0.8f; 
			bool action2 = Input.GetMouseButtonDown(0);
			return action1 || action2;
		}
	}

	public static Vector2 Look {
		get {
			if(Time.realtimeSinceStartup<0.3f) {
				return Vector2.zero;
			}
			// Scaled by 40 and frame time: a full stick at 60 fps gives about 0.67 per frame.
			return InputManager.ActiveDevice.RightStickVector*40*Time.deltaTime;
		}
	}

	public static Vector2 Walk {
		get {
			return InputManager.ActiveDevice.LeftStickVector;
		}	
	}
}
