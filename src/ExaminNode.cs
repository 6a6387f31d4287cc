/*
 * Runs an examination spot: a player entering its trigger shows the focus object, and focus calls
 * decide which surface camera keeps rendering. GrabFocus enables this node's surface camera and
 * disables the focus collider. ReleaseFocus re-enables that collider and turns the camera off
 * after a delay. Both first render every surface in the shared static array once.
 */
using UnityEngine;
using System.Collections;

public class ExaminNode : MonoBehaviour 
{
    /// <summary>
    /// Seconds the surface camera keeps rendering after ReleaseFocus before StopRenderTimer
    /// disables it.
    /// </summary>
    public float timeToStopRendering;
    public ExaminNode rightPuzzle;
    public ExaminNode leftPuzzle;
    public PlayerFocus focus;
    public CanvasSurface theCanvas;
    static CanvasSurface[] theCanvases;
    private PlayerLook look;
    private Transform examCam;
    public bool isOn = true;


    public Vector3 Forward
    {
        get {return examCam.forward;}
    }
    
    public Vector3 ViewPosition
    {
        get {return examCam.position;}
    }
    
    public Quaternion ViewRotation
    {
        get {return examCam.rotation;}
        set {examCam.rotation = value;}
    }


    
    void Awake()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through this node.
        gameObject.layer = 2;

        // Refilled by each node as it wakes and shared by all nodes, so a newly loaded scene holds
        // its own surfaces and none destroyed with the last; surfaces created later are not in it.
        theCanvases = FindObjectsOfType(typeof(CanvasSurface)) as CanvasSurface[];

        examCam = GetComponentInChildren<Camera>().transform;
    }
    
    
    // Use this for initialization
    void Start () 
    {        
    	if (collider == null)
		{
			Debug.LogError("ExaminNode must have a trigger");
		}
        // Stays hidden until the player enters the trigger.
        focus.gameObject.SetActive(false);

        if(theCanvas)
        {
            // Renders once so the surface's texture holds an image before any focus.
            theCanvas.rendTexCam.Render();
		}
    }

    void OnTriggerEnter(Collider coll)
    {
        if(coll.tag != "Player")
            return;

        focus.gameObject.SetActive(true);
    }
    
    void OnTriggerExit(Collider coll)
    {
        if(coll.tag != "Player")
            return;

        focus.gameObject.SetActive(false);
    }


    void MoveNodes(ExaminNode node) 
    {
        // The new node grabs first, so its StopAllCoroutines cancels any stop timer pending from
        // its own earlier release.
        node.GrabFocus();

        ReleaseFocus();
    }

    public void GrabFocus()
    {
        // A pending StopRenderTimer would otherwise disable the camera while focused.
        StopAllCoroutines();

        RenderCanvases();

        if(theCanvas)
        {
            theCanvas.rendTexCam.enabled = true;
        }


        focus.collider.enabled = false;
    }

    public void ReleaseFocus()
    {
        RenderCanvases();

        StartCoroutine(StopRenderTimer(timeToStopRendering));


        focus.collider.enabled = true;
    }
    
    void RenderCanvases()
    {
    	foreach(CanvasSurface canvas in theCanvases)
    	{
            // A surface may have no capture camera.
            if(canvas.rendTexCam)
                canvas.rendTexCam.Render();
        }
    }

    IEnumerator StopRenderTimer(float timeToStop)
    {
        yield return new WaitForSeconds(timeToStop);

        if(theCanvas)
        {
            theCanvas.rendTexCam.enabled = false;
        }
	}
}
