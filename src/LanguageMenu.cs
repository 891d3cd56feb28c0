/*
 * Lets the player pick a language, using each button's position in buttonLanguages as the language
 * id. A click applies that id through Localization and sets LanguageForced, and only the flag
 * whose index equals LanguageID stays active.
 */
using System;
using System.Net.Mime;
using UnityEngine;
using Object=System.Object;


public class LanguageMenu : Menu
{

    public BaseButton[] buttonLanguages;

    public SpriteRenderer[] flags;

    public HelpMenu helpMenu;

    protected void Awake ()
    {
        for (int i = 0; i < buttonLanguages.Length; i++)
        {
            buttonLanguages[i].Click += LanguageMenu_Click;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
       
	   SetCurrentFlag();
	   
		for (int i = 0; i < buttonLanguages.Length; i++) {
			// The scale is reset before Show because Show grows the button to whatever scale it
			// finds, so a half-finished pop-in would otherwise leave it shrunk.
			buttonLanguages[i].transform.localScale = Vector3.one;
            Show(buttonLanguages[i].gameObject, 0.05f * i);
        }
    }

    void LanguageMenu_Click (BaseButton source)
    {
        // The button index doubles as the language id, so the third button selects id 2.
        int buttonNr = Array.IndexOf(buttonLanguages, source);

        if (DebuggerLog.Menu)
        {
            Debug.Log("CLICK " + buttonNr);
        }
        UpdateLanguage(buttonNr);
		SetCurrentFlag();
    }
	
	
	
	void SetCurrentFlag(){
		
		
		int languageId=ProgressManager.Instance.LanguageID;
		
		for(int i=0;i<flags.Length;i++){
			flags[i].gameObject.SetActive(i==languageId);
		}
	
	
	}
	 
	
    public void UpdateLanguage(int langId)
    {
        Localization.Instance.ChangeLanguage(langId);
  
		ProgressManager.Instance.LanguageForced=true;
		
    }
	
	
	

}
