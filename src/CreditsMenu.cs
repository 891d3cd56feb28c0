/*
 * Fades the credits screen in quickly, reapplies the saved language, and returns to the main
 * menu's intro stage on Back.
 */
using UnityEngine;

public class CreditsMenu : Menu 
{
    void Awake()
    {
        ProgressManager.Instance.FadeIn(null, ProgressManager.FAST_FADE);
        Localization.Instance.ChangeLanguage(ProgressManager.Instance.LanguageID);
    }

	//action
	public void OnBackButtonPressed()
	{
        ProgressManager.Instance.SelectLevel(Level.Menu, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
	}
}
