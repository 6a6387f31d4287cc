using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class RealObject : InteractiveObject {
	/// <summary>
	/// Weight of the velocity smoothing: with 2, each frame's velocity is the mean of the new and
	/// the previous value.
	/// </summary>
	const int smoothness = 2;
	
	float initialTimeStep;
	
	Vector3 offset;
	Vector3 lastVelocity;
	
	float zDepth;
	
	void Start(){
		initialTimeStep = Time.fixedDeltaTime;
		
		rigidbody.useGravity = false;
		rigidbody.angularDrag = 100;
		rigidbody.drag = 100;
		// While not held the body is kinematic with heavy drag, so it stays where it was left.
		rigidbody.isKinematic = true;
		
	}
	
	Vector3 worldPoint;
	public override void GUICursorMouseDown(GuiCursor cursor){
		
		// -- Handle interaction (movement) begin --
		
		rigidbody.WakeUp ();
		
		cursor.visible=false;
		
		rigidbody.isKinematic = false;
		
		// A 1 ms physics step while dragging, for stable contacts at high velocities; the starting
		// step is restored on release.
		Time.fixedDeltaTime = .001f;
		
		rigidbody.angularDrag = 10;
		rigidbody.drag = 10;
		// Each drag's smoothing starts from rest, not from the last drag's velocity.
		lastVelocity = Vector3.zero;
		
		// world space offset from mouse to rigidbody center of mass
				
		zDepth = CameraPlane.CameraToObjectDepth (Camera.main, transform);
				
		// Cursor is projected onto a camera-facing plane at the object's depth, so dragging never
		// moves the object toward or away from the camera.
		worldPoint =  CameraPlane.ViewportToWorldPlanePoint (Camera.main, zDepth, cursor.ViewportPosition);
				
		offset = transform.position - worldPoint;
		

		
		// -- Handle interaction (movement) end --
	}
	
	
	Vector3 worldCursor;
	public override void GUICursorMouseUp(GuiCursor cursor){
		
		// -- Handle interaction (movement) begin --
		
		cursor.visible=true;
		
		rigidbody.isKinematic = true;
		
		Time.fixedDeltaTime = initialTimeStep;
		rigidbody.angularDrag = 100;
		rigidbody.drag = 100;
		// -- Handle interaction (movement) end --
		
		// put the cursor back to last known position
		worldCursor = transform.position - offset;
		// The cursor is put back over the grab point, because the object may lag behind the mouse
		// or be stopped by collisions.
		cursor.ViewportPosition = Camera.main.WorldToViewportPoint (worldCursor);
	}
	
	
	
	public override void GUICursorUpdate(GuiCursor cursor){
		
		// -- Handle interaction (movement) begin --
		worldPoint =  CameraPlane.ViewportToWorldPlanePoint (Camera.main, zDepth, cursor.ViewportPosition);
		
		// Velocity that would close the gap in one frame. For example, a 0.1 m gap at 0.02 s gives
		// 5 m/s before smoothing.
		Vector3 velocity = (((worldPoint + offset) - transform.position) / Time.deltaTime);
		
		// Lerp to last frame's velocity
		velocity = ((lastVelocity*(smoothness-1) + velocity) / smoothness );
		
		lastVelocity = velocity;
		
		rigidbody.velocity = velocity;
		
		worldCursor = transform.position - offset;
		// The cursor follows the object, not the mouse, so it stays on the grab point when the
		// object is blocked.
		cursor.ViewportPosition = Camera.main.WorldToViewportPoint (worldCursor);

		// -- Handle interaction (movement) end --
	}
}
