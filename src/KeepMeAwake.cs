using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class KeepMeAwake : MonoBehaviour {
	public float awakeTime;
	/// <summary>
	/// Each exit restarts the wait, so the body is kept awake for awakeTime seconds after every
	/// exit.
	/// </summary>
	void OnCollisionExit(){
		StopAllCoroutines ();
		StartCoroutine (StayAwake ());
	}
	
	IEnumerator StayAwake () {
		float timeLeft = awakeTime;
		while(timeLeft>0f){
			rigidbody.WakeUp ();
			yield return new WaitForSeconds(0f);
			timeLeft-=Time.deltaTime;
		}
	}
}
