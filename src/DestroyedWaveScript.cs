/*
 * Plays this object's AudioSource at start and destroys the object once playback stops.
 */
using UnityEngine;

public class DestroyedWaveScript : MonoBehaviour {
	private AudioSource audioPl;

	void Start()
	{
		audioPl = gameObject.GetComponent<AudioSource> ();
		audioPl.Play ();
	}

	void Update()
	{
		if(!audioPl.isPlaying)
			Destroy (gameObject);
	}
}
