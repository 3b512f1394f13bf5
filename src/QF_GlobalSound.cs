/*
 * Plays a clip through the single instance Awake sets; a sound's integer value is its clip index.
 */
using UnityEngine;

public class QF_GlobalSound : MonoBehaviour {

	public static QF_GlobalSound instance;

	public AudioClip[] clips;

	void Awake(){
		instance = this;
	}

	public static void Play(QFSoundLibrary sound){
		instance.GetComponent<AudioSource>().PlayOneShot(instance.clips[(int)sound]);
	}
}
