/*
 * Drives the title menu. Start hides every submenu and fades in, showing either this menu or, when
 * returning from a movie, the movie selection. OnEnable lays out and animates the buttons for
 * desktop or touch. Button handlers either swap which menu GameObject is active or ask
 * ProgressManager to load another level. The static playingMovie and firstRun flags keep their
 * values across scene loads.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

public class MainMenu : Menu
{
    public BaseButton PlayButton;
    public BaseButton ChapterSelectButton;
    public BaseButton CreditsButton;
    public BaseButton HelpButton;
    public BaseButton LanguageButton;
	public BaseButton ControlsButton;
	
	public BaseButton ExitButton;
	
    public GameObject PlayMenu;
    public GameObject DifficultyMenu;
    public GameObject ChapterSelectionMenu;
    public GameObject LanguageMenu;
    public GameObject ChapterSelectDifficultyMenu;
    public GameObject MovieSelectMenu;
	public GameObject ControlMenu;

    public GameObject leaderBoardSprite;
    private Material leaderBoardSpriteMaterial;

    public GameObject buySoundtrackButton;

    public GameObject leaderboardButton;

    public GameObject frederic1Button;

    public Sprite[] languages;

    public SpriteRenderer langObject;

    /// <summary>
    /// MovieSelectMenu sets this just before loading a movie. Being static, it is still true when
    /// this scene loads again, and Start clears it.
    /// </summary>
    public static bool playingMovie = false;

    protected static bool firstRun = true;

    protected float targetGray = 1.0f;
	
	protected float dir=1.0f;
	

    void Awake()
    {
        Localization.Instance.ChangeLanguage(ProgressManager.Instance.LanguageID);
        ProgressManager.Instance.AutoHideInterval = -1;
        UpdateFlag();
    }

    void Start()
    {
        // Every submenu starts hidden so that only the one chosen below is visible.
        BackButton.gameObject.SetActive(false);
        PlayMenu.SetActive(false);
        DifficultyMenu.SetActive(false);
        ChapterSelectionMenu.SetActive(false);
        LanguageMenu.SetActive(false);
        ChapterSelectDifficultyMenu.SetActive(false);
        MovieSelectMenu.SetActive(false);
		ControlMenu.SetActive(false);

        if (playingMovie)
        {
            playingMovie = false;
            gameObject.SetActive(false);
            MovieSelectMenu.SetActive(true);
            BackButton.gameObject.SetActive(true);
        }else{
            gameObject.SetActive(true);
        }

        if (DebuggerLog.Menu)
        {
            Debug.Log("GOING TO FADE");
        }
        ApplyDimMode();
        ProgressManager.Instance.FadeIn(onFadeFin, ProgressManager.FAST_FADE);
    }

    void onFadeFin()
    {
        if (firstRun)
        {
            firstRun = false;
            
        }
    }

    public void UpdateFlag()
    {
    
        // LanguageID is used directly as an index into languages, so the sprite order must follow
        // the language ids.
        langObject.sprite = languages[ProgressManager.Instance.LanguageID];

        // Dividing the local scale by the world scale cancels the parents' scale on x and y. Under
        // a parent scaled 0.7, a local scale of 1 becomes about 1.43, so the flag is drawn at
        // world size 1. The guard skips the division when the world scale is close to zero.
        Vector3 global = langObject.transform.lossyScale;
        if (global.sqrMagnitude > 0.01f)
        {
            Vector3 local = langObject.transform.localScale;
            local.x /= global.x;
            local.y /= global.y;
            langObject.transform.localScale = local;
        }
    }

    private static void SetLocalY(Transform tr, float yval)
    {
        Vector3 pos = tr.localPosition;
        pos.y = yval;
        tr.localPosition = pos;
    }
	

    /// <summary>
    /// This override does not call base.OnEnable, so the back button stays hidden and GoBack is not
    /// subscribed while this menu is shown.
    /// </summary>
    public override void OnEnable()
    {
        ApplyDimMode();
        BackButton.gameObject.SetActive(false);
        bool isDesktopInput = Platform.Current.IsPlatform(GamePlatform.Standalone);
        // Standalone builds get buttons at 0.7 scale, which is also the size each Show pop-in
        // grows to.
        Vector3 buttonsScale = isDesktopInput ? Vector3.one*0.7f : Vector3.one;
        PlayButton.transform.localScale = buttonsScale;
        ChapterSelectButton.transform.localScale = buttonsScale;
        CreditsButton.transform.localScale = buttonsScale;
        HelpButton.transform.localScale = buttonsScale;
        LanguageButton.transform.localScale = buttonsScale;
        leaderboardButton.transform.localScale = buttonsScale;
        buySoundtrackButton.transform.localScale = buttonsScale;
		ControlsButton.transform.localScale = buttonsScale;
		ExitButton.transform.localScale = buttonsScale;
        if (isDesktopInput)
        {
            leaderboardButton.SetActive(false);
            buySoundtrackButton.SetActive(false);
        }else
        {
            ControlsButton.gameObject.SetActive(false);
			ExitButton.gameObject.SetActive(false);
            // On touch platforms, Controls and Exit are hidden and the remaining five buttons are
            // respaced at fixed local heights.
            SetLocalY(PlayButton.transform,     2.2f);
            SetLocalY(ChapterSelectButton.transform,          0.8f);
            SetLocalY(CreditsButton.transform, -0.5f);
            SetLocalY(HelpButton.transform,     -1.8f);
            SetLocalY(LanguageButton.transform, -3.2f);
        }
        UpdateFlag();
        Show(PlayButton.gameObject, 0.05f);
        Show(ChapterSelectButton.gameObject, 0.1f);
        // Pop-ins are staggered by 0.05 s. On desktop the order is Play 0.05, Chapter 0.1,
        // Controls 0.15, Credits 0.2, Language 0.25, Help 0.3, Exit 0.35, leaderboard 0.4 and
        // frederic1 0.45. On touch, Credits starts at 0.15 and frederic1 ends at 0.35.
        float currentDelay = 0.15f;
        if(isDesktopInput)
		{
            Show(ControlsButton.gameObject, 0.15f);
            currentDelay += 0.05f;
		}
		
        Show(CreditsButton.gameObject, currentDelay);
		
		
        Show(LanguageButton.gameObject, currentDelay+0.05f);
        Show(HelpButton.gameObject, currentDelay + 0.1f);
		if(isDesktopInput){
			currentDelay+=0.05f;
            Show(ExitButton.gameObject, currentDelay+0.1f);
		}
		Show(leaderboardButton, currentDelay+0.15f);
        Show(frederic1Button, currentDelay+0.2f);
        // The soundtrack button is hidden here on every platform.
        buySoundtrackButton.SetActive(false);
    }

    private void PlayButtonPressed()
    {
        gameObject.SetActive(false);

        // When LastRunningState is any level other than Menu, PlayMenu opens. Otherwise the
        // difficulty menu opens with this menu as its parent, so its back button returns here.
        if (ProgressManager.Instance.LastRunningState != Level.Menu)
        {
            PlayMenu.SetActive(true);
            return;
        }
        Menu difficultyMenu = DifficultyMenu.GetComponent<Menu>();
        difficultyMenu.ParentMenu = gameObject;
        DifficultyMenu.SetActive(true);
    }

    private void ChapterSelectPressed()
    {
        gameObject.SetActive(false);
        ChapterSelectionMenu.SetActive(true);
    }

    private void CreditsButtonPressed()
    {
        ProgressManager.Instance.SelectLevel(Level.MenuCredits, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();

    }

    private void HelpButtonPressed()
    {
        ProgressManager.Instance.SelectLevel(Level.MenuHelp, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
    }

    private void LanguageButtonPressed()
    {
        gameObject.SetActive(false);
        LanguageMenu.SetActive(true);
    }

    public void OnGameCenterButtonPressed()
    {
        // A touch with three or more fingers opens achievements instead of leaderboards.
        if(Input.touchCount>2)
            Platform.Current.ShowAchievements();
        else
            Platform.Current.ShowLeaderboards();
    }

    private void Update()
    {

    }

    public void OnBuySoundtrack()
    {
       Application.OpenURL("https://itunes.apple.com/album/id875315637");
    }

    public void OnBuyFrederic()
    {
        
       Platform.Current.OpenURL(null, new OpenAppIDParameteres(0));
    }

    public void OnFEButton()
    {
        Application.OpenURL("http://games.example");
    }
	
	public void ControlsButtonPressed(){
		
		// Only the log depends on the debug flag; the two menu switches below run every time.
		if(DebuggerLog.Global)
			Debug.Log("Controls");
			gameObject.SetActive(false);
			ControlMenu.SetActive(true);
	}
	
	public void ExitButtonPressed(){
		if(DebuggerLog.Global)
		Debug.Log("Exiting...");
		Application.Quit();
	}
	
}
