/*
 * Plays a startup splash: the logo fades in and out, then a second sprite on a white background
 * does the same, then the menu intro loads. Each fade step sets working and spins until onFadeFin,
 * passed as the ProgressManager finish callback, clears it. Update lets a key, touch or click skip
 * ahead while enableFastForward is set and no ProgressManager transition is in progress.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour
{
	public SpriteRenderer logo;
	public SpriteRenderer designed;
	public GameObject whiteBkg;
	public AudioSource designedAudsio;
	
	protected bool working;
	protected bool enableFastForward;
	
	IEnumerator Start ()
	{
		whiteBkg.SetActive(false);
		designed.gameObject.SetActive(false);
		logo.gameObject.SetActive(true);
		working = true;
		ProgressManager.Instance.Initialize();
		ProgressManager.Instance.FadeIn(new ProgressManager.OnFinishHandler(onFadeFin), ProgressManager.MEDIUM_FADE);
		while (working)
			yield return 0;
		// fadeSound stays off for the middle transitions and is turned back on before the last
		// fade or when skipping.
		ProgressManager.Instance.fadeSound = false;
		enableFastForward = true;
		yield return new WaitForSeconds(1f);
		working = true;
		ProgressManager.Instance.FadeOut(new ProgressManager.OnFinishHandler(onFadeFin), ProgressManager.MEDIUM_FADE);
		while (working)
			yield return 0;
		whiteBkg.SetActive(true);
		designed.gameObject.SetActive(true);
		logo.gameObject.SetActive(false);
		working = true;
		ProgressManager.Instance.FadeIn(new ProgressManager.OnFinishHandler(onFadeFin), ProgressManager.MEDIUM_FADE);
		while (working)
			yield return 0;
		yield return new WaitForSeconds(3f);
		
		ProgressManager.Instance.fadeSound = true;
		enableFastForward = false;
		working = true;
		ProgressManager.Instance.FadeOut(new ProgressManager.OnFinishHandler(onFadeFin), ProgressManager.MEDIUM_FADE);
		while (working)
			yield return 0;
		whiteBkg.SetActive(false);
		designed.gameObject.SetActive(false);
		
		Debug.Log("DONE");
		
		OnIntroFinished();
		
	}
	
	private void OnIntroFinished()
	{
		ProgressManager.Instance.SelectLevel(Level.Menu, LevelStage.Intro);
		ProgressManager.Instance.LoadNextStage();
	}
	
	private void onFadeFin ()
	{
		working = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (enableFastForward && !ProgressManager.Instance.inProgress)
		{
			bool fastForward = Input.anyKeyDown || Input.touchCount > 0 || Input.GetMouseButtonDown(0);
			if (fastForward)
			{
				enableFastForward = false;
				StopCoroutine("Start");
				ProgressManager.Instance.fadeSound = true;
				// If the screen is already faded, the menu loads at once; otherwise a fast
				// fade-out runs first and calls OnIntroFinished when it ends.
				if (ProgressManager.Instance.IsFaded)
					OnIntroFinished();
				else
					ProgressManager.Instance.FadeOut(OnIntroFinished, ProgressManager.FAST_FADE);
			}
		}
	}
}
