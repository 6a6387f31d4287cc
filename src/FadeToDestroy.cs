using UnityEngine;

public class FadeToDestroy : MonoBehaviour {

	/// <summary>
	/// Compared with real time since launch, not since this object started, so it may already have
	/// passed on load.
	/// </summary>
	public float delay;	//delay before the fade starts
	public float timeToFadeout;	//how long until the fade is totally done
	public PlayerLook theLook;	//the Player's mouselook component
	public PlayerWalk theWalk;	//the Player's walk component
	
	private float timeLeft;
	
	// Use this for initialization
	void Start () {
		//set the plane to black with full opacity
		renderer.material.SetColor("_Color", new Color(0,0,0, 1));
		// timeToFadeout must be above zero because it divides the alpha. Inside FixedUpdate,
		// Time.deltaTime is the fixed step.
		timeLeft = timeToFadeout;
		
		//if there's a reference, make sure the Player can't  move around while the scene fades in
		if(theLook)
			theLook.enabled = false;
		// Look and walk stay disabled until the delay passes, then are re-enabled on every physics
		// step.
		if(theWalk)
			theWalk.enabled= false;
	}
	
	// This is a loop that is executed every frame
	void FixedUpdate () {
		
		//if the delay is expired, then
		if(Time.realtimeSinceStartup > delay)
		{
			//if there's a reference to scripts, reenable them
			if(theLook)
				theLook.enabled = true;
			//same as above
			if(theWalk)
				theWalk.enabled= true;
			
			//alpha decreases over time until it reaches zero
			//(at 0, the screen isn't blocked anymore)
			//then, destroy this script's game object
			if(timeLeft > 0)
				renderer.material.SetColor("_Color", new Color(0,0,0, timeLeft/timeToFadeout));
			else
				Destroy(gameObject);
			
			//decrease time left by the amount of time that's passed since the last update
			//(Time.deltaTime)
			timeLeft -= Time.deltaTime;
		}
	}
}
