/*
 * Shows a picture captured by a second camera, rendTexCam, on this mesh and lets the player drag
 * objects seen in that picture. A press samples points around the cursor, turns each hit's texture
 * coordinate into a ray from rendTexCam, and grabs the first PaintedObject found. Its depth, the
 * canvas bounds and a grab offset are stored in fields. While the button is held, the cursor is
 * re-centered each frame and its movement, projected onto a plane at that depth, drives the
 * object. Release ends the interaction and puts the cursor back over the object's new place in the
 * picture.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CanvasSurface : InteractiveObject {
	public string shaderName = "Self-Illumin/Diffuse";
	public int textureSize = 1024;
	public Camera rendTexCam;
	public RenderTexture renderTexture {
		get;
		private set;
	}

	public Material material {
		get;
		private set;
	}
	
	/// <summary>
	/// Can be rerun from the component's context menu; the previous texture and material are
	/// destroyed first, so each run replaces the hidden objects rather than adding more.
	/// </summary>
	[ContextMenu ("Setup Render Texture")]
	public void SetupRenderTexture(){
		// --- Render texture ----
		DestroyImmediate (renderTexture);
		renderTexture = new RenderTexture (1024, 1024, 24);
		// HideAndDontSave keeps the texture out of the scene file and the hierarchy; it is
		// destroyed by hand on the next setup and with the surface.
		renderTexture.hideFlags = HideFlags.HideAndDontSave;
		
		// --- Material ----
		DestroyImmediate (material);
		material = new Material (Shader.Find (shaderName));
		material.mainTexture = renderTexture;
		material.hideFlags = HideFlags.HideAndDontSave;
		
		renderer.sharedMaterial = material;
		
		// ----- Update settings -----
		rendTexCam.targetTexture = renderTexture;
		renderTexture.height = textureSize;
		renderTexture.width = textureSize;
	}
	
	/// <summary>
	/// Set only by GUICursorMouseDown when a sample ray finds a PaintedObject; GUICursorUpdate and
	/// GUICursorMouseUp leave objects alone while it is null.
	/// </summary>
	private PaintedObject currentPaintedObject;


	void Awake () {
		if(string.IsNullOrEmpty (shaderName)){
			shaderName = "Self-Illumin/Diffuse";
		}
		
		if(rendTexCam){
			SetupRenderTexture ();
			
			// In play mode the camera renders once and is switched off, so the surface holds a
			// still picture; in edit mode it stays on and the picture updates live.
			if(Application.isPlaying){
				// Render once on start
				rendTexCam.Render ();
				rendTexCam.camera.enabled = false;
			} else {
				rendTexCam.camera.enabled = true;
			}
		}
	}

	public event System.Action<Vector3> InteractionBegan;
	public event System.Action<Vector3> InteractionEnded;

	Vector4 canvasBounds;
	float zDepth;
	Vector3 paintedObjectOffset;
	
	bool hasRendered = false;

	void Update () {
		// A second one-off render on the first frame, after every object has had Awake, so the
		// frozen picture includes them; a surface with no capture camera has nothing to render.
		if(!hasRendered && rendTexCam){
			rendTexCam.Render ();
			hasRendered = true;
		}
	}

	// The hidden texture and material are not unloaded with the scene.
	void OnDestroy () {
		DestroyImmediate (renderTexture);
		DestroyImmediate (material);
	}

	void OnDrawGizmos () {
		if(rendTexCam)
			Debug.DrawLine (transform.position, rendTexCam.transform.position, Color.green);
	}
	
	Vector2 canvasPointCenter;
	Vector3 centerPosition;
	public override void GUICursorMouseDown (GuiCursor cursor) {
		
		// GUICursorMouseUp divides by the same factor, so a press and release leave sensitivity
		// where it was (10 becomes 7, then 10 again).
		cursor.sensitivity = cursor.sensitivity*0.7f;
		
		// Find canvasBounds
		canvasBounds = CameraPlane.MeshViewportBounds (gameObject);
		
		currentPaintedObject = null;
		
		// Sample points in pixels, tried in order: the center, then points at a quarter and at two
		// thirds of cursorSize. With cursorSize 48 they lie 12 and 32 pixels off on each axis.
		List<Vector2> offsets = new List<Vector2>();
		offsets.Add(new Vector2(0, 0));
		offsets.Add(new Vector2(cursor.cursorSize/4f, 0));
		offsets.Add(new Vector2(cursor.cursorSize/4f, cursor.cursorSize/4f));
		offsets.Add(new Vector2(-cursor.cursorSize/4f, cursor.cursorSize/4f));
		offsets.Add(new Vector2(-cursor.cursorSize/4f, 0));
		offsets.Add(new Vector2(-cursor.cursorSize/4f, -cursor.cursorSize/4f));
		offsets.Add(new Vector2(0, -cursor.cursorSize/4f));
		offsets.Add(new Vector2(cursor.cursorSize/4f, -cursor.cursorSize/4f));
		
		offsets.Add(new Vector2(cursor.cursorSize/1.5f, 0));
		offsets.Add(new Vector2(cursor.cursorSize/1.5f, cursor.cursorSize/1.5f));
		offsets.Add(new Vector2(-cursor.cursorSize/1.5f, cursor.cursorSize/1.5f));
		offsets.Add(new Vector2(-cursor.cursorSize/1.5f, 0));
		offsets.Add(new Vector2(-cursor.cursorSize/1.5f, -cursor.cursorSize/1.5f));
		offsets.Add(new Vector2(0, -cursor.cursorSize/1.5f));
		offsets.Add(new Vector2(cursor.cursorSize/1.5f, -cursor.cursorSize/1.5f));

		RaycastHit canvasHit;
		
		Vector2 chosenCanvasPoint = new Vector2(0, 0);
		bool foundCanvasPoint = false;
		
		foreach(Vector2 tryOffset in offsets){
			canvasHit = cursor.Raycast (tryOffset.x, tryOffset.y);
			
			// The mesh UVs index the captured image, so UV (u, v) is the spot rendTexCam saw at
			// viewport (u, v).
			chosenCanvasPoint = new Vector2(canvasHit.textureCoord.x, canvasHit.textureCoord.y);
		
			RaycastHit paintedObjectHit;
			if(RaycastThroughCanvas(chosenCanvasPoint, out paintedObjectHit)){
				currentPaintedObject = paintedObjectHit.transform.GetComponent<PaintedObject>();
				
				if(currentPaintedObject){
					foundCanvasPoint=true;
					break;
				}
			}
		} 
		
		// If no sample found a PaintedObject, the press only lowers sensitivity and stores
		// canvasBounds.
		if(foundCanvasPoint){
		
			// Store zDepth
			zDepth = CameraPlane.CameraToObjectDepth (rendTexCam, currentPaintedObject.gameObject.transform);
			
			// get the Canvas point at the painted object origin
			cursor.ViewportPosition = new Vector2(0.5f,0.5f);
			// The canvas point under screen center becomes the reference position that every drag
			// frame measures against before re-centering again.
			canvasHit = cursor.Raycast ();
			canvasPointCenter = new Vector2(canvasHit.textureCoord.x, canvasHit.textureCoord.y);
			centerPosition =  CameraPlane.ViewportToWorldPlanePoint (rendTexCam, zDepth, canvasPointCenter);
			
			// Map Painted Object
			Vector3 chosenWorld = CameraPlane.ViewportToWorldPlanePoint (rendTexCam, zDepth, chosenCanvasPoint);

			if(InteractionBegan != null){
				InteractionBegan(chosenWorld);
			}
			
			currentPaintedObject.OnInteractionBegin(chosenWorld); 
			
			paintedObjectOffset = currentPaintedObject.transform.position - chosenWorld;
			cursor.visible=false;
			
		}
	}
	
	
	/// <summary>
	/// Each frame, the cursor's move away from screen center becomes a world displacement on the
	/// zDepth plane. For example, chosenWorld (1.2, 0, 5) minus centerPosition (1, 0, 5) passes
	/// (0.2, 0, 0), which PaintedObject divides by Time.deltaTime.
	/// </summary>
	public override void GUICursorUpdate (GuiCursor cursor) {
		if(currentPaintedObject){

			RaycastHit mouseTextureHit = cursor.Raycast ();
			
			// Map Painted Object
			Vector2 mouseCanvasPoint = new Vector2(mouseTextureHit.textureCoord.x, mouseTextureHit.textureCoord.y);
			
			Vector3 chosenWorld = CameraPlane.ViewportToWorldPlanePoint (rendTexCam, zDepth, mouseCanvasPoint);
			
			// -- Handle interaction (movement) begin --
			
			cursor.ViewportPosition = new Vector2(0.5f,0.5f);
			
			mouseTextureHit = cursor.Raycast ();
						
			mouseCanvasPoint = new Vector2(mouseTextureHit.textureCoord.x, mouseTextureHit.textureCoord.y);
			centerPosition =  CameraPlane.ViewportToWorldPlanePoint (rendTexCam, zDepth, mouseCanvasPoint);



		
			currentPaintedObject.OnInteraction (chosenWorld - centerPosition );
		}
	}
	
	public override void GUICursorMouseUp (GuiCursor cursor) {
		
		cursor.sensitivity = cursor.sensitivity/0.7f;
		
		if(currentPaintedObject){
			
			RaycastHit mouseTextureHit = cursor.Raycast ();
						
			// Map Painted Object
			Vector2 mouseCanvasPoint = new Vector2(mouseTextureHit.textureCoord.x, mouseTextureHit.textureCoord.y);
			
			Vector3 chosenWorld = CameraPlane.ViewportToWorldPlanePoint (rendTexCam, zDepth, mouseCanvasPoint);
			
			currentPaintedObject.OnInteractionEnd(chosenWorld);

			if(InteractionEnded != null){
				InteractionEnded(chosenWorld);
			}

			// put the cursor back to last known position
			cursor.ViewportPosition = PaintedObjectToViewport(currentPaintedObject.transform.position - paintedObjectOffset);
		}
		
		// Runs whether or not an object was grabbed, so each release leaves the cursor inside the
		// canvas rectangle stored at press.
		cursor.ViewportPosition = cursor.NearestPointWithinBounds(canvasBounds);
		
		cursor.visible=true;
	}
	
	
	bool RaycastThroughCanvas(Vector2 canvasPoint,out RaycastHit hit){
		Ray ray = rendTexCam.ViewportPointToRay(canvasPoint);
		
		return Physics.Raycast (ray, out hit);
	}
	
	Vector2 PaintedObjectToViewport(Vector3 paintedObject){
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		Vector2 mappedObject = rendTexCam.WorldToViewportPoint(paintedObject);
		
		// Clamping keeps the point on the canvas: an object at viewport (1.3, 0.4) maps to the
		// right edge at (1, 0.4).
		if(mappedObject.x < 0){
			mappedObject.x = 0;
		}
		if(mappedObject.x > 1){
			mappedObject.x = 1;
		}
		if(mappedObject.y < 0){
			mappedObject.y = 0;
		}
		if(mappedObject.y > 1){
			mappedObject.y = 1;
		}
		
		// The first returned point is treated as a local mesh position, hence TransformPoint.
		Vector3[] probedCoords = mf.mesh.GetMappedPoints(mappedObject);
		Vector3 world = transform.TransformPoint(probedCoords[0]);
		
		return Camera.main.WorldToViewportPoint (world);
	}
}
