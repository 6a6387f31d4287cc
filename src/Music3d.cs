/*
 * Fades this AudioSource by its distance to an AudioListener found once at start, scaling the
 * starting volume linearly between the source's min and max distances.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Music3d : MonoBehaviour {
	private AudioListener listener;
	private AudioSource source;
	private Transform listenerTrans;
	private float startVolume;

	// Use this for initialization
	void Start () {
		listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		source = GetComponent<AudioSource>();
		startVolume = source.volume;
		listenerTrans = listener.transform;
	}

	public void Update () {
		float distance = Vector3.Distance(listenerTrans.position, transform.position);
		// Fade linearly from full volume at minDistance to silence at maxDistance
		float falloff = (Mathf.Clamp(distance, source.minDistance, source.maxDistance) - source.minDistance) / (source.maxDistance - source.minDistance);
		// With min 1, max 11 and distance 6, falloff is 0.5, giving half of startVolume.
		source.volume = (1f - falloff) * startVolume;
	}
}
