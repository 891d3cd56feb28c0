/*
 * Lists the movies. SetValues enables each button whose movie ProgressManager reports as
 * available. A click maps the button index to a level and stage, switches to movie mode, loads it,
 * and sets MainMenu.playingMovie so the menu reopens on movie selection.
 */
using System;
using UnityEngine;
using Object=System.Object;


public class MovieSelectMenu : Menu
{
    public BaseButton[] buttonMovies;


    protected void Awake()
    {
        SetValues();

        for (int i = 0; i < buttonMovies.Length; i++)
        {
            if (i == 18)
            {
                continue;
            }

            buttonMovies[i].Click += MovieSelectMenu_Click;
        }
    }

    void MovieSelectMenu_Click(BaseButton source)
    {
        int buttonNr = Array.IndexOf(buttonMovies, source);
        if(buttonNr<0)
        {
            Debug.LogWarning("Unknown button");
            return;
        }
        Level level=Level.Austria;
        LevelStage stage = LevelStage.Intro;
    

        if(buttonNr==0)
        {
            level=Level.GameIntro;
            stage=LevelStage.Intro;
        }
        else
        {
        
            // Button 0 is the game intro. From button 1 on, buttons come in pairs per level, odd
            // for intro and even for outro: button 3 is level index 1 intro and button 4 is level
            // index 1 outro.
            level=(Level)((buttonNr-1)/2);
            stage=(buttonNr & 1)==1 ? LevelStage.Intro : LevelStage.Outro;
        }
    
    
        Debug.Log("PLAYING MOVIE, LEVEL "+level+" , STAGE: "+stage);
        ProgressManager.Instance.SetGameMode(GameMode.Movie);
        ProgressManager.Instance.SelectLevel(level, stage);
        ProgressManager.Instance.LoadNextStage();
        MainMenu.playingMovie = true;
     
    }

    void SetValues()
    {

          
        buttonMovies[0].EnableButton(true);

        for (int j = 1; j < buttonMovies.Length; j++)
        {
            Level lv = (Level) ((j-1)/ 2);

            LevelStage st = (j & 1) == 1 ? LevelStage.Intro : LevelStage.Outro;


            // Availability for both Poland buttons is checked against the Poland intro.
            if (lv == Level.Poland)
            {
                st = LevelStage.Intro; //no continuation for poland
            }

            buttonMovies[j].EnableButton(ProgressManager.Instance.GetMovieAvailability(lv,st));
        }
    }

    public void OnMovieClicked()
    {
     
    }


    public override void OnEnable()
    {
        base.OnEnable();
    }

  

}
