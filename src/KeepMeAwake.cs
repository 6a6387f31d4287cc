using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class KeepMeAwake : MonoBehaviour {
	public float awakeTime;
	/// <summary>
	/// Each exit restarts the loop, but awakeTime is used up and never reset, so the body is kept
	/// awake for awakeTime seconds in total over all exits.
	/// </summary>
	void OnCollisionExit(){
		StopAllCoroutines ();
		StartCoroutine (StayAwake ());
	}
	
	IEnumerator StayAwake () {
		while(awakeTime>0f){
			rigidbody.WakeUp ();
			yield return new WaitForSeconds(0f);
			awakeTime-=Time.deltaTime;
		}
	}
}
