/*
 * Lists a chapter's difficulties with their best score and stars, and starts that chapter alone at
 * the difficulty the player picks. ChapterButton writes the static SelectedLevel before activating
 * this menu. OnEnable then fills the rows from ProgressManager and animates them in. Each public
 * handler passes a fixed Difficulty to one routine, which sets up single-chapter mode and loads
 * the level's intro stage.
 */
using UnityEngine;

public class ChapterSelectDifficultyMenu : Menu {
    /// <summary>
    /// Static so that ChapterButton can set it without a reference to this menu.
    /// </summary>
    public static Level SelectedLevel = Level.Argentina;
    
    /// <summary>
    /// Indexed by the integer value of Difficulty, so entry i must describe difficulty
    /// (Difficulty)i.
    /// </summary>
    public ChapterData[] difficulty;
    public GameObject finishBackground;
    
	private Vector3 finishBkgScale;

    public override void OnEnable()
    {
        base.OnEnable();
        SetValues();

		// On the first enable this field is still zero, so the background's authored scale is
		// recorded. Every later enable restores that scale before Show runs.
		if (finishBkgScale.sqrMagnitude < 0.1f)
		{
			finishBkgScale = finishBackground.transform.localScale;
		}
		finishBackground.transform.localScale = finishBkgScale;
        Show(finishBackground, 0);
        for (int i = 0; i < difficulty.Length; i++)
        {
            difficulty[i].button.transform.parent.localScale = Vector3.one;
            // Rows appear one after another. With four entries the delays are 0.05, 0.1, 0.15 and
            // 0.2 seconds.
            Show(difficulty[i].button.transform.parent.gameObject, 0.05f * (i + 1));
        }
    }

    private void SetValues()
    {
        // Always walks four difficulties, so the difficulty array needs at least four entries,
        // each with at least three stars.
        for (int i = 0; i < 4; i++)
        {
            bool isEnabled = ProgressManager.Instance.IsSceneEnabled(SelectedLevel, (Difficulty)i);
            difficulty[i].root.SetActive(isEnabled);
            if (isEnabled)
            {
                difficulty[i].scoreText.Text = ProgressManager.Instance.GetLevelResults((Difficulty)i, SelectedLevel).score.ToString();

                int starCount = ProgressManager.Instance.GetLevelStarsCount((Difficulty)i, SelectedLevel);

                // Lights the first starCount stars. With starCount 2, stars 0 and 1 are shown and
                // star 2 is hidden.
                for (int j = 0; j < 3; j++)
                {
                    difficulty[i].stars[j].SetActive(j < starCount);
                }
            }
        }
    }

    /// <summary>
    /// Maps a button to the Difficulty matching its index in the array. An unknown button logs a
    /// warning and falls back to Easy.
    /// </summary>
    private Difficulty GetDifficultyFromButton(BaseButton button)
    {
        for (int i = 0; i < difficulty.Length; i++)
        {
            if (difficulty[i].button == button)
                return (Difficulty)i;
        }
        Debug.LogWarning("Difficulty not found " + button, button);
        return Difficulty.Easy;
    }


    public void OnEasyDifficultySelected()
    {
        OnDifficultySelected(Difficulty.Easy);
    }
    
    public void OnNormalDifficultySelected()
    {
        OnDifficultySelected(Difficulty.Normal);
    }

    public void OnHardDifficultySelected()
    {
        OnDifficultySelected(Difficulty.Hard);
    }

    public void OnChopinDifficultySelected()
    {
        OnDifficultySelected(Difficulty.Chopin);
    }

    private void OnDifficultySelected(Difficulty diff)
    {
        // These only raise the current-run flags from the "ever" flags and never clear them. The
        // campaign start in DifficultyMenu resets them to false instead.
        if (ProgressManager.Instance.AnyAttackUsedEver)
        {
            ProgressManager.Instance.AnyAttackUsed = true;
        }
        if (ProgressManager.Instance.AnyCutsceneWatchedEver)
        {
            ProgressManager.Instance.AnyCutsceneWatched = true;
        }
        ProgressManager.Instance.Difficulty = diff;
        ProgressManager.Instance.SetGameMode(GameMode.SingleChapter);
        ProgressManager.Instance.SelectLevel(SelectedLevel, LevelStage.Intro);
        ProgressManager.Instance.LoadNextStage();
    }
}

[System.Serializable]
public class ChapterData
{
    public GameObject root;
    public PushButton button;
    public SpriteText scoreText;
    public GameObject[] stars;
}
