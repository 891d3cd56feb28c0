/*
 * Opens the chapter list. On enable, each chapter button is locked or unlocked from saved
 * progress, its scale is reset and it pops in with a staggered delay. The movie button comes last.
 * Its delay is LevelButtons.Length × 0.05, the same as the final chapter button's, so with four
 * chapters both appear at 0.2 s.
 */
using UnityEngine;

public class ChapterSelectMenu : Menu 
{
    public ChapterButton[] LevelButtons;
    public GameObject movieSelectMenu;
    public BaseButton movieSelectButton;

    public override void OnEnable()
    {
        base.OnEnable();
        for (int i = 0; i < LevelButtons.Length; i++)
        {
            LevelButtons[i].Unlocked = ProgressManager.Instance.IsSceneEnabled(LevelButtons[i].Level);
            LevelButtons[i].transform.localScale = Vector3.one;
            Show(LevelButtons[i].gameObject, (i + 1) * 0.05f);
        }

        movieSelectButton.transform.localScale = Vector3.one;
        Show(movieSelectButton.gameObject, LevelButtons.Length * 0.05f);
    }

    public void OnMovieSelectButton()
    {
        gameObject.SetActive(false);
        movieSelectMenu.SetActive(true);
    }
}
