/*
 * Offers a new game or continue. New game hands over to the difficulty menu. Continue switches to
 * campaign mode and loads the intro stage of ProgressManager's LastRunningState.
 */
using UnityEngine;

public class PlayMenu : Menu
{

    public PushButton NewGameButton;

    public PushButton ContinueGameButton;

    public GameObject DifficultyMenu;

    void Awake()
    {

    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The scales are reset before Show because Show grows each button to whatever scale it
        // finds.
        NewGameButton.transform.localScale = Vector3.one;
        ContinueGameButton.transform.localScale = Vector3.one;
        Show(NewGameButton.gameObject, 0.05f);
        Show(ContinueGameButton.gameObject, 0.1f);
    }

    private void NewGamePushed()
    {
        gameObject.SetActive(false);
        DifficultyMenu.SetActive(true);
    }

    private void ContinueGamePushed()
    {
        LoadNextStage();
    }

    private void LoadNextStage()
    {
        ProgressManager.Instance.SetGameMode(GameMode.Campaign);
        ProgressManager.Instance.SelectLevel(ProgressManager.Instance.LastRunningState, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
    }
}
