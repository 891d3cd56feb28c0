/*
 * Runs the help scene. Awake fades the screen in, applies the saved language and shows the second
 * of the two plansze boards. OnEnable turns on one bounsGfx object for the current language, and
 * the back button loads the menu level's intro stage.
 */
using UnityEngine;

public class HelpMenu : Menu
{

    public enum BonusGfxLang
    {
        English,
        Japanese,
        Chinese,
    }
	
	
	public GameObject[] bounsGfx;
	
	public GameObject[] plansze;

    void Awake()
    {
        ProgressManager.Instance.FadeIn(null, ProgressManager.FAST_FADE);
        Localization.Instance.ChangeLanguage(ProgressManager.Instance.LanguageID);
		
		// Only indexes 0 and 1 are touched, so plansze needs at least two entries that have
		// renderers.
		plansze[0].renderer.enabled=false;
		plansze[1].renderer.enabled=true;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Chinese shows bounsGfx[2], Japanise shows [1], and every other language falls back to
        // [0], so bounsGfx needs at least three entries.
        switch (ProgressManager.Instance.LanguageID)
        {
            case Localization.LanguageID.Chinese:

                bounsGfx[0].SetActive(false);
                bounsGfx[1].SetActive(false);
                bounsGfx[2].SetActive(true);

                break;

            case Localization.LanguageID.Japanise:

                bounsGfx[0].SetActive(false);
                bounsGfx[1].SetActive(true);
                bounsGfx[2].SetActive(false);
                break;

            default:
                      
                bounsGfx[0].SetActive(true);
                bounsGfx[1].SetActive(false);
                bounsGfx[2].SetActive(false);
                break;
        }
    }

    public void OnBackButtonPressed()
    {
        ProgressManager.Instance.SelectLevel(Level.Menu, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
    }

}
