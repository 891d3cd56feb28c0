/*
 * Adds "_PC" to the attached SpriteText's localized ID when it wakes.
 */
using UnityEngine;

public class PlatformDependantOverride : MonoBehaviour {

	
	void Awake () {
		SpriteText spriteText = GetComponent<SpriteText>();
		if (spriteText != null)
		{
			spriteText.localizedId += "_PC";
		}
	}
}
