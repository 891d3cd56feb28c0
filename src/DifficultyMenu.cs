/*
 * Starts a new campaign at the chosen difficulty. It clears the run's attack and cutscene flags,
 * sets campaign mode and loads the intro stage of the game's opening level. On enable the four
 * buttons are reset to full scale and pop in 0.05 s apart.
 */
using UnityEngine;

public class DifficultyMenu : Menu 
{
	public BaseButton EasyButton;
	public BaseButton NormalButton;
	public BaseButton HardButton;
	public BaseButton ChopinButton;
	
	private void Awake()
	{
	}



	void ChopinPushed()
	{
		LoadNextLevel(Difficulty.Chopin);
	}

	void HardPushed()
	{
		LoadNextLevel(Difficulty.Hard);
	}
	
	void NormalPushed()
	{
		LoadNextLevel(Difficulty.Normal);
	}
	void EasyPushed()
	{
        LoadNextLevel(Difficulty.Easy);
	}

    void LoadNextLevel(Difficulty diff)
    {
        // A campaign always starts with these flags cleared. Single-chapter play instead carries
        // them over from the "ever" flags.
        ProgressManager.Instance.AnyAttackUsed = false;
        ProgressManager.Instance.AnyCutsceneWatched = false;
        ProgressManager.Instance.Difficulty = diff;
        ProgressManager.Instance.SetGameMode(GameMode.Campaign);
        ProgressManager.Instance.SelectLevel(Level.GameIntro, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        EasyButton.transform.localScale = Vector3.one;
        NormalButton.transform.localScale = Vector3.one;
        HardButton.transform.localScale = Vector3.one;
        ChopinButton.transform.localScale = Vector3.one;

        Show(EasyButton.gameObject, 0.05f);
        Show(NormalButton.gameObject, 0.1f);
        Show(HardButton.gameObject, 0.15f);
        Show(ChopinButton.gameObject, 0.2f);
    }
}
