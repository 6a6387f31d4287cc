/*
 * Software cursor kept as a viewport position on the main camera (0 to 1, origin bottom left),
 * moved by raw mouse axes and drawn with OnGUI while visible. Objects hide it during a drag, which
 * also caps its speed, and read or set its position to raycast from the main camera.
 */
using UnityEngine;

public class GuiCursor : MonoBehaviour {
	const float maxSpeed = 3.5f;
	
	public Texture2D texture;
	
	public float cursorSize;
	
	Rect viewportRect;
	
	[HideInInspector]
	public bool visible;
	
	public float sensitivity = 10f;
	void Update () {
		
		// Axis movement is scaled to viewport units: axis 2 with sensitivity 10 on a
		// 1000-pixel-wide screen moves 0.02.
		float dx = Input.GetAxisRaw ("Mouse X") * sensitivity / Screen.width;
		float dy = Input.GetAxisRaw ("Mouse Y") * sensitivity / Screen.height;
		
		// While hidden, speed is capped at maxSpeed viewport units per second; at deltaTime 0.02 a
		// frame moves at most 0.07.
		if(!visible){
			// Clamp the max values
			if(dx / Time.deltaTime > maxSpeed){
				dx = maxSpeed * Time.deltaTime;
			}
			if(dx / Time.deltaTime < -maxSpeed){
				dx = maxSpeed * -Time.deltaTime;
			}
			if(dy / Time.deltaTime > maxSpeed){
				dy = maxSpeed * Time.deltaTime;
			}
			if(dy / Time.deltaTime < -maxSpeed){
				dy = maxSpeed * -Time.deltaTime;
			}
		}
		
		
		
		viewportRect.x += dx;
		viewportRect.y += dy;
	}
	
	void OnGUI () {
		if(!visible) return;
		
		float x = viewportRect.x * Screen.width - cursorSize/2f;
		// GUI coordinates grow downward, so y is flipped, and subtracting half the size centers
		// the texture on the point.
		float y = (1-viewportRect.y) * Screen.height - cursorSize/2f;
		
		
		Rect position = new Rect(x,y,cursorSize,cursorSize);	
		
		GUI.DrawTexture (position, texture);
	}
	
	public Vector3 WorldPosition (float distance) {
		Vector3 distPoint = new Vector3(viewportRect.x, viewportRect.y, distance);
		
		Vector3 theWorldPoint = Camera.main.ViewportToWorldPoint(distPoint);
		
		return theWorldPoint;
	}
	
	public Vector2 ViewportPosition { 
		get { 
			return new Vector2(viewportRect.x, viewportRect.y); 
		} 
		set { viewportRect.x = value.x; viewportRect.y = value.y; }
	}
	
	public RaycastHit Raycast(float xOffset = 0, float yOffset = 0){
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(viewportRect.x + xOffset/Screen.width, viewportRect.y + yOffset/Screen.height, 0));
		
		RaycastHit hit;
		
		Physics.Raycast (ray, out hit);
		
		return hit;
	}
	
	public Vector2 NearestPointWithinBounds(Vector4 bounds){
		Vector2 thePoint = ViewportPosition;
		
		// Each bounds represented by min/max values so, vec4(minx, maxx, miny, maxy)
		if(thePoint.x < bounds[0]){
			thePoint.x = bounds[0];
		}
		if(thePoint.x > bounds[1]){
			thePoint.x = bounds[1];
		}
		if(thePoint.y < bounds[2]){
			thePoint.y = bounds[2];
		}
		if(thePoint.y > bounds[3]){
			thePoint.y = bounds[3];
		}
		
		return thePoint;
	}
}
