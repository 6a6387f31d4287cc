/*
 * Runs a single tutorial coroutine that fades hint planes in and out through their material alpha:
 * a movement hint if the camera has barely moved after 20 seconds, then a framing hint once focus
 * attention reaches 0.7, removed on Fire1 or when attention falls below 0.5.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {
	public Renderer moveInstructions;
	public Renderer frameInstructions;
	public PlayerFocus theFocus;
	// Use this for initialization
	void Start () {
		StartCoroutine(Tutorial());
	}

	IEnumerator Tutorial() {
		Vector2 startPosition = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);

		yield return new WaitForSeconds(20f);

		// Distance is measured on x and z only; the hint shows under 0.1 units of travel and
		// clears once travel reaches 0.05.
		if(Vector2.Distance(startPosition, new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z)) < .1f) {
			StartCoroutine(FadePlaneIn(moveInstructions, 3f));
			yield return new WaitForSeconds(3f);
			while(Vector2.Distance(startPosition, new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z)) < .05f) {
				yield return null;
			}
			StartCoroutine(FadePlaneOut(moveInstructions, 1f));
		}

		while(theFocus.Attention < .7f) {
			yield return null;
		}
		IEnumerator frameFadeIn = FadePlaneIn(frameInstructions, 3f);
		StartCoroutine(frameFadeIn);
		while(true) {			
			if(Input.GetButton("Fire1") || theFocus.Attention < .5f)
				break;
			yield return null;
		}
		// A fade-in still running would fight the fade-out and then touch the destroyed hint.
		StopCoroutine(frameFadeIn);
		StartCoroutine(FadePlaneOut(frameInstructions, 1f));


	}

	/// <summary>
	/// Alpha rises as timer/time, so at 1.5 of 3 seconds it is 0.5; the loop ends before reaching
	/// exactly 1.
	/// </summary>
	IEnumerator FadePlaneIn(Renderer thePlane, float time) {		
		float timer = 0f;
		while(timer < time) {
			thePlane.material.SetColor("_Color", new Color(1f, 1f, 1f, (timer/time)));
			timer += Time.deltaTime;
			yield return null;
		}
	}
	IEnumerator FadePlaneOut(Renderer thePlane, float time) {
		float timer = time;
		// Counts down from time to zero, then destroys the plane's GameObject, so a given plane
		// can be faded out only once.
		while(timer >= 0) {
			thePlane.material.SetColor("_Color", new Color(1f, 1f, 1f, (timer/time)));
			timer -= Time.deltaTime;
			yield return null;
		}
		Destroy(thePlane.gameObject);
	}
}
