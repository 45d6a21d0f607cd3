/*
 * Plays clips chosen by name through the one instance that Start stores, and only while the sound
 * switch is on.
 */
using UnityEngine;

public class SoundEffectsController : MonoBehaviour {
	public AudioClip[] clips;

	static SoundEffectsController instance;
	AudioSource source;

	void Start () {
		instance = this;
		source = gameObject.GetComponent<AudioSource>();
	}

	public static void Play(string name) {
		foreach (AudioClip clip in instance.clips) {
			if (clip.name == name) {
				PlayClip(clip);
			}
		}
	}

	public static void PlayRandomName(string prefix) {
		AudioClip[] found = System.Array.FindAll(instance.clips, clip => clip.name.StartsWith(prefix));
		// Range leaves out its upper bound, so any match can be picked, PickItem1 or PickItem2 for
		// the prefix PickItem.
		PlayClip(found[Random.Range(0, found.Length)]);
	}

	static void PlayClip(AudioClip clip) {
		if (StaticParams.isSound) {
			instance.source.PlayOneShot(clip);
		}
	}
}
