// A stand-in for the InControl input library: a device's sticks and its Action1 button.
namespace InControl
{
	using UnityEngine;

	public class InputControl
	{
		public bool IsPressed { get; private set; }
		// True on the update it goes down.
		public bool WasPressed { get; private set; }

		internal void Set( bool pressed )
		{
			WasPressed = pressed && !IsPressed;
			IsPressed = pressed;
		}
	}

	public class InputDevice
	{
		public string Name { get; protected set; }
		public Vector2 LeftStickVector { get; protected set; }
		public Vector2 RightStickVector { get; protected set; }
		public float RightStickY { get { return RightStickVector.y; } }
		public InputControl Action1 { get; private set; }

		public InputDevice( string name )
		{
			Name = name;
			Action1 = new InputControl();
		}

		internal virtual void Update()
		{
		}
	}

	// A device read from the engine's Input through a profile.
	public class UnityInputDevice : InputDevice
	{
		readonly FPSProfile profile;

		public UnityInputDevice( FPSProfile profile ) : base( profile.Name )
		{
			this.profile = profile;
		}

		internal override void Update()
		{
			LeftStickVector = new Vector2( Input.GetAxisRaw( profile.LeftStickX ), Input.GetAxisRaw( profile.LeftStickY ) );
			RightStickVector = new Vector2( Input.GetAxisRaw( profile.RightStickX ), Input.GetAxisRaw( profile.RightStickY ) );
			Action1.Set( Input.GetKey( profile.Action1 ) );
		}
	}

	// Keyboard and mouse: walk on Horizontal/Vertical, look on the mouse, Action1 on Space.
	public class FPSProfile
	{
		public string Name = "FPS Keyboard/Mouse";
		public string LeftStickX = "Horizontal", LeftStickY = "Vertical";
		public string RightStickX = "Mouse X", RightStickY = "Mouse Y";
		public KeyCode Action1 = KeyCode.Space;
	}
}
