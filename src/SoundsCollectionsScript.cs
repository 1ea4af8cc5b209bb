using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's common sounds by clip name on its AudioSource.
/// </summary>
public class SoundsCollectionsScript : MonoBehaviour {

	public List<AudioClip> sounds = new List<AudioClip>();

	/// <summary>
	/// "bobBustedSoundStop" stops the busted sound, which is played as the source's own clip so
	/// that it can be stopped; every other name plays its clip once.
	/// </summary>
	public void playSound(string soundName) {
		AudioSource source = GetComponent<AudioSource>();
		if (soundName == "bobBustedSoundStop") {
			source.Stop();
			return;
		}
		foreach (AudioClip sound in sounds) {
			if (sound.name == soundName) {
				if (soundName == "bobBustedSound") {
					source.clip = sound;
					source.Play();
				} else {
					source.PlayOneShot(sound);
				}
			}
		}
	}
}
