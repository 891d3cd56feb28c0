/*
 * Plays the clip that an animation event's integer parameter selects, as a one-shot at volume 0.9
 * on the shared music audio source; a null clip plays nothing.
 */
using UnityEngine;

public class AnimationSFXPlayer : MonoBehaviour
{
	public void PlaySound(AnimationEvent evt)
	{
		int id = evt.intParameter;
		AudioClip c = ProgressManager.Instance.GetAudioClip(id);
		if(c != null)
		{
			NoteEmitter.Instance.musicAudioSource.PlayOneShot(c,0.9f);
		}
	}
}
