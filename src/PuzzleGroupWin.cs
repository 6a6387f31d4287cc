/*
 * Until solved, checks each frame whether every WinPuzzle entry is null, as destroyed objects
 * compare. It then colors the door renderers red and destroys Barrier once. Any trigger entry
 * fades each door renderer toward white over 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class PuzzleGroupWin : MonoBehaviour {
	public WinPuzzle[] theWins;
	public Renderer[] theDoor;
	public Transform Barrier;
	private bool solved;
	bool arrayEmpty;
	
		void Update () {
		if(!solved)
		{
		arrayEmpty = true;
		foreach(WinPuzzle win in theWins){
			if (win != null){
			arrayEmpty = false;
			}
		}
		// An empty theWins array counts as solved on the first Update.
		if(arrayEmpty)
		{
				foreach(Renderer ren in theDoor){
				ren.material.color = Color.red;
				}
			Destroy(Barrier.gameObject);
			solved = true;
		}
		}
	}
		
	void OnTriggerEnter(){
		
		foreach(Renderer ren in theDoor){
			StartCoroutine(FadeToWhite(ren));
		}
		
	}
			
	
	IEnumerator FadeToWhite (Renderer theFrame) {
		
		Vector3 frameColor = new Vector3(theFrame.renderer.material.color.r,theFrame.renderer.material.color.g,theFrame.renderer.material.color.b);
		float timePassed = 0;
		while (timePassed < 1.5f) {
			
			// At 0.75 s the color is halfway to white.
			Vector3 newColor = Vector3.Lerp (frameColor, Vector3.one, timePassed / 1.5f);
			theFrame.renderer.material.color = new Color(newColor.x,newColor.y,newColor.z,1);
			timePassed += Time.deltaTime;
			yield return new WaitForSeconds(0f);
		}
	
		yield return null;
		
	}
}
