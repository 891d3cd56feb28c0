/*
 * Contract for texture loaders that must be told when a level is unloaded.
 */
using UnityEngine;

public interface ITextureLoader
{
	void OnLevelWasUnloaded();
}
