using UnityEngine;

public class VRToggle : MonoBehaviour
{	
	public Camera nonVRCam;	//non-VR camera reference
	
	VRCamLook vrCamLook;	//reference to Camlook
	
	Camera leftCam;		//reference to the left EyeCamera
	Camera rightCam;	//reference to the right EyeCamera
	
	void Start()
	{
		//initial reference to the left and right EyeCameras
		leftCam = GameObject.Find("CameraLeft").camera;
		// Needs objects named exactly CameraLeft and CameraRight that have cameras.
		rightCam = GameObject.Find("CameraRight").camera;
		
		//start in VR mode, disable non-VR camera
		nonVRCam.enabled = false;
		
		//reference to the VRCamLook script, disabled
		vrCamLook = GetComponent<VRCamLook>();
		if(vrCamLook)
		{
			vrCamLook.enabled = false;
		}
	}
	
	//on update frame...
	void Update()
	{
		//if you don't have a VR device attached, pressing a key will switch between VR and non-VR modes
		if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
		{
			//disable (if enabled) or enable (if disabled) all layers through an EyeCamera's culling mask
			//same with non-VR Camera
			leftCam.cullingMask = ~leftCam.cullingMask;
			// Bitwise NOT swaps every layer: Everything becomes Nothing and back, while a partial
			// mask flips to its complement.
			rightCam.cullingMask = ~rightCam.cullingMask;
			
			// The non-VR camera and VRCamLook flip with the masks; both start disabled, so they
			// stay in step.
			nonVRCam.enabled = !nonVRCam.enabled;
			
			//if Vr camera is correctly referenced, enable/disable it
			if(vrCamLook)
			{
				vrCamLook.enabled = !vrCamLook.enabled;
			}
		}
	}
}
