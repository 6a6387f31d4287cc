/*
 * Scores this object's attention as a weighted average of three factors: nearness to the player's
 * eye point, how centered it is in the main camera's view, and how well the view aligns with the
 * object's down axis.
 */
using UnityEngine;


[RequireComponent (typeof(BoxCollider))]
public class PlayerFocus : MonoBehaviour {

	float angleOfView;
	float axisAlignment;
	float theDistance;
	
	Transform playerBody;
	
	public float Attention {
		get;
		private set;
	}
	
	public float range = 2f;
	public float angleOfViewWeight = 2f;
	public float axisAlignmentWeight = .25f;
	public float distanceWeight = .4f;
	public float threshold = .92f;

	bool inRange;
	
	void Start () {
		GameObject player = GameObject.FindGameObjectWithTag ("Player");	
		
		if(player){
			playerBody = player.transform;
		}
	}
	
	void Update () {

		// Attention is computed before this frame's raycast refreshes the factors, so it reflects
		// the previous frame; with the default weights the divisor is 2.65.
		float totalWeight = angleOfViewWeight + axisAlignmentWeight + distanceWeight;
		
		float dynamicWeight = angleOfViewWeight*angleOfView + axisAlignmentWeight*axisAlignment + distanceWeight*theDistance;
		
		Attention = dynamicWeight / totalWeight;
		
		RaycastHit hit;
		Vector3 viewVector = transform.position - Camera.main.transform.position;
		if(Physics.Raycast (Camera.main.transform.position,viewVector ,out hit)){
			
			// An objects attention is based on the objects distance, angle to the camera and axis alignment
			theDistance = Mathf.Clamp(1-Vector3.Distance(transform.position, playerBody.position +new Vector3(0,1.6f,0))/  range, 0, 1);
			
			// get the angle of Attention
			if(hit.collider.gameObject == gameObject){
				// A dot of 1 (dead center) gives 1, and a dot of 0.5 (60 degrees off) gives 0.
				angleOfView = ( Vector3.Dot(Camera.main.transform.forward, viewVector.normalized) - 0.5f)*2f;
				
				
				
				// get the axis Alignment
				axisAlignment = Vector3.Dot(Camera.main.transform.forward, -transform.up);
			}  else {
				Attention = 0;
			}
		}
	}
}
