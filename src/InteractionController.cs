/*
 * Routes Fire1 to the InteractiveObject under the GuiCursor on this GameObject. A press hitting
 * within 200 units calls GUICursorMouseDown, each held frame calls GUICursorUpdate (the press
 * frame included), and release calls GUICursorMouseUp and clears the target.
 */
using UnityEngine;

public class InteractionController : MonoBehaviour {
	
	InteractiveObject currentInteractiveObject;
	bool mouseIsDown;
	
	GuiCursor cursor;
	
	void Start(){
		cursor = GetComponent<GuiCursor>();
	}
	
	void Update () {
		
		if(Input.GetButtonDown("Fire1")){
			mouseIsDown = true;

			RaycastHit hit;
			Ray ray = Camera.main.ViewportPointToRay(cursor.ViewportPosition);
			if(Physics.Raycast(ray,out hit,200f)){
				InteractiveObject theInteractiveObject = hit.transform.GetComponent<InteractiveObject>();
				if(theInteractiveObject != null){
					currentInteractiveObject = theInteractiveObject;
					currentInteractiveObject.GUICursorMouseDown(cursor);
				}
			}
		}
		
		if(Input.GetButtonUp("Fire1")){
			mouseIsDown = false;
			// A release with nothing grabbed returns before the hold check.
			if(currentInteractiveObject == null)
				return;
			
			Screen.showCursor = true;
			currentInteractiveObject.GUICursorMouseUp(cursor);
			currentInteractiveObject = null;
		} 

		
		if(mouseIsDown && currentInteractiveObject){
			currentInteractiveObject.GUICursorUpdate(cursor);
		}
	}
}
