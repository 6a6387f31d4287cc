using UnityEngine;
using System.Collections;
using InControl;

public class VRSit : MonoBehaviour
{			
	float startHeight;
	bool initialized;
	bool isActive;
	
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Tab) || InputManager.ActiveDevice.Action1.WasPressed ) {
			// Stops a running transition so two never change the height at once.
			StopAllCoroutines();

			CharacterController cc = GetComponent<CharacterController>();
			if (!initialized) {
				// The standing height is taken on the first press only.
				startHeight = cc.height;
				initialized = true;
			}

			isActive = !isActive;

			if(isActive) {
				// From the standing height, even mid-way up: e.g. 2.0 becomes 1.48.
				StartCoroutine(DoTransition(startHeight*.74f));
			} else {
				StartCoroutine(DoTransition(startHeight, true));
			}
		}
	}

	IEnumerator DoTransition(float targetHeight, bool moveUp = false) {
		CharacterController cc = GetComponent<CharacterController>();

		float startHeight = cc.height;
		float startTime = Time.time;

		// If we are sitting, raise our camera up. If we are standing, we should have moved down to compensate.
		// Sooo, standing does: position.y = startY (base camera position height). We add or subtract differences between startHeight - targetHeight to equalize, EXCEPT when also moving up because we are sitting
		while(cc.height != targetHeight) {
			float originalHeight = cc.height;

			// SmoothStep clamps its input, so the change lasts one second and lands exactly on the
			// target, which ends the loop.
			cc.height = Mathf.SmoothStep(startHeight, targetHeight, Time.time - startTime);

			if(moveUp) {
				// Only standing up moves the transform, by the height gained this frame.
				this.transform.Translate(Vector3.up*(cc.height-originalHeight));
			}

			yield return null;
		}
	}
}
