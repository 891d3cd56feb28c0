/*
 * Lives in the "SceneLoader" scene: once that scene is up, it asks ProgressManager to load the
 * stage it has selected.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
	void Start()
	{
		ProgressManager.Instance.LoadNextStageAsync();
	}
}
