/*
 * In the editor or a debug build, pressing 0 saves a PNG screenshot named with the local date and
 * time.
 */
using System;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(Application.isEditor || Debug.isDebugBuild) {
			if(Input.GetKeyDown(KeyCode.Alpha0)) {
				string filename = "Screenshot " + DateTime.Now.ToString("yyyy-MM-dd H.mm.ss") + ".png";
				Application.CaptureScreenshot(filename);
				Debug.Log("Captured " + filename);
			}
		}
	}
}
