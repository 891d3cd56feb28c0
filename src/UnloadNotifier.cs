/*
 * Tells its target loader that a level was unloaded when this object is destroyed; target must be
 * assigned before then.
 */
using UnityEngine;

public class UnloadNotifier : MonoBehaviour
{
	public ITextureLoader target;
	
	void OnDestroy()
	{
		target.OnLevelWasUnloaded();
	}
}
