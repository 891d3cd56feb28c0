/*
 * Plays the wrong note of a piano key when a press catches nothing.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour
{
	public AudioSource audioSource;
	public AudioClip[] fakeSounds;

	void Awake()
	{
		Piano.soundEffectsInstance = this;
	}

	public void PlayFakeSound(int key)
	{
		if (key < 0 || key >= fakeSounds.Length || fakeSounds[key] == null)
			return;
		audioSource.PlayOneShot(fakeSounds[key]);
	}
}
