// A stand-in for the InControl input library: one active device, updated from the stand-in
// engine's Input on each InputManager.Update.
namespace InControl
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public static class InputManager
	{
		static readonly List<InputDevice> devices = new List<InputDevice>();

		public static event Action<InputDevice> OnActiveDeviceChanged;

		// A device with no input until one is attached.
		public static InputDevice ActiveDevice { get; private set; } = new InputDevice( "None" );

		public static void Setup()
		{
			devices.Clear();
			OnActiveDeviceChanged = null;
			ActiveDevice = new InputDevice( "None" );
		}

		// The attached device becomes the active one.
		public static void AttachDevice( InputDevice device )
		{
			devices.Add( device );
			ActiveDevice = device;
			if (OnActiveDeviceChanged != null)
			{
				OnActiveDeviceChanged( device );
			}
		}

		public static void Update()
		{
			foreach (InputDevice device in devices)
			{
				device.Update();
			}
		}
	}
}
