/*
 * Selects the game's language and applies its fonts and strings to every SpriteText. The singleton
 * is created on first use. Unless a language was forced, it adopts the system language and loads
 * that entry. ChangeLanguage unloads the old Language, stores the new ID in ProgressManager, loads
 * the new one and raises LanguageChanged. It then refreshes all texts, unless a handler reports
 * that it did so itself. LanguageID values double as indices into the languages array.
 */
using System.Collections.Generic;
using UnityEngine;


public class Localization
{
	#region Constants
	public static class LanguageID
	{
		public const int English			= 0;
		public const int German				= 1;
		public const int Espaniol			= 2;
		public const int French				= 3;
		public const int Italian			= 4;
		public const int Polish				= 5;
		public const int Russian			= 6;
		public const int Japanise			= 7;
		public const int Chinese			= 8;
	}
	#endregion
	
	private static Localization instance;
	
	/// <summary>
	/// Recorded only for the debug log in ChangeLanguage.
	/// </summary>
	private int prevLang;
	private static Dictionary<string,int> bd;
	
	public static Language current;
	/// <summary>
	/// Each entry's position must match its ID, because both the constructor and ChangeLanguage
	/// index this array directly with the language ID.
	/// </summary>
	public Language[] languages = {
		new Language(0,"English",	"_EN",	"en-GB", "ddd, MMM d, HH:mm",false, "GeosansLight", "GeosansLight" ),
		new Language(1,"German",	"_DE",	"de-DE", "ddd, MMM d, HH:mm",false, "GeosansLight" , "GeosansLight"),
		new Language(2,"Espaniol",	"_ES",	"es-ES", "ddd, MMM d, HH:mm",false, "GeosansLight", "GeosansLight"),
		new Language(3,"French",	"_FR",	"fr-FR", "ddd, MMM d, HH:mm",false, "GeosansLight", "GeosansLight"),
		new Language(4,"Italian",	"_IT",	"it-IT", "ddd, MMM d, HH:mm",false, "GeosansLight", "GeosansLight" ),
		new Language(5,"Polski",	"_PL",	"pl-Pl", "ddd, MMM d yyyy, HH:mm",false, "gothic","gothic_0"),
		new Language(6,"Russian",	"_RU",	"ru-RU", "ddd, MMM d, HH:mm",false, "font_ru","font_ru_0"),
		new Language(7,"Japanise",	"_JP",	"jp-JP", "ddd, MMM d, HH:mm",true, "font_jp","font_jp_0"),
		new Language(8,"Chinese",	"_CH",	"ch-CH", "ddd, MMM d, HH:mm",false, "font_ch","font_ch_0"),
	};

	#region Events
	public event LanguaugeChangedEventHandler LanguageChanged;
	
	public delegate void LanguaugeChangedEventHandler(LanguageChangedArgs args);
	#endregion
	
	public class LanguageChangedArgs
	{
		public Language current;
		/// <summary>
		/// To prevent automatic texts refreshing.
		/// Refreshing should be made with UpdateTextStrings() function manually
		/// </summary>
		public bool spriteTextUpdated;
		
		public LanguageChangedArgs(Language current)
		{
			this.current = current;
			this.spriteTextUpdated = false;
		}
	}
	
	public static Localization Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Localization();
			}
			return instance;
		}
	}
	
	public Localization()
	{
		// A forced language is kept. Otherwise the saved ID is replaced by the current system
		// language on every start.
		if (!ProgressManager.Instance.LanguageForced)
		{
			int systemLang = GetSystemLanguage();
			if (systemLang != ProgressManager.Instance.LanguageID)
			{
				ProgressManager.Instance.LanguageID = systemLang;
				ProgressManager.Instance.LanguageForced = false;
			}
		}
		// An ID outside 0–8 throws IndexOutOfRangeException here.
		current = languages[ProgressManager.Instance.LanguageID];
		current.Load();
	}
	
	protected void OnLanguageChanged(LanguageChangedArgs args)
	{
		if (LanguageChanged != null)
			LanguageChanged(args);
	}
	
	/// <summary>
	/// Changes the language.
	/// </summary>
	/// <param name='languageID'>
	/// Language ID.
	/// </param>
	public void ChangeLanguage(int languageID)
	{
		if (current != null)
		{
			prevLang = current.languageId;
			// The old language is unloaded before the new one loads, so at most one is held in
			// memory.
			current.Unload();
		}
		else
			prevLang = 0;
		
		if (DebuggerLog.Localization)
			Debug.Log("Previous language: " + prevLang);
		
		ProgressManager.Instance.LanguageID = languageID;
		current = languages[languageID];
		current.Load();

		LanguageChangedArgs args = new LanguageChangedArgs(current);
		OnLanguageChanged(args);
		
		// Handlers that refresh texts themselves set spriteTextUpdated, which skips the automatic
		// refresh.
		if (!args.spriteTextUpdated)
		{
			UpdateTextStrings(languageID);
		}
	}
	
	
	private bool NeedRefreshFonts()
	{
		return true;
	}
	
	public void UpdateTextStrings(int langId)
	{
		// find objects with fonts names
		SpriteText[] spriteTexts =  Resources.FindObjectsOfTypeAll(typeof(SpriteText)) as SpriteText[];
		Dictionary<string,LocalizableFontInfo> usedFonts = new Dictionary<string, LocalizableFontInfo>();
		
		if (NeedRefreshFonts())
		{
			for (int i = 0; i < spriteTexts.Length; i++)
			{
				// Skips objects whose hideFlags exactly equal NotEditable or HideAndDontSave. It
				// also skips texts with no tag or no material, because those get no font swap.
				if (spriteTexts[i].hideFlags == HideFlags.NotEditable || spriteTexts[i].hideFlags == HideFlags.HideAndDontSave
				    || string.IsNullOrEmpty(spriteTexts[i].spriteTextTag) 
				   	|| spriteTexts[i].renderer.sharedMaterial == null)
				{
					continue;
				}
				switch(spriteTexts[i].spriteTextTag)
				{
					case "main":
						LocalizableFontInfo lfi = null;
						// Each tag's font is loaded once per call and reused. A failed load is
						// cached too, so every later "main" text is skipped as well.
						if (!usedFonts.TryGetValue(spriteTexts[i].spriteTextTag, out lfi))
						{
							lfi = new LocalizableFontInfo();
							// With fontName F and texName T, the texture path is Fonts/F/T and the
							// font description is Fonts/F/F.
							string fontTextureName = string.Format("Fonts/{0}/{1}", current.fontName, current.texName);
							lfi.texture = Resources.Load(fontTextureName, typeof(Texture2D)) as Texture2D;
							if (lfi.texture == null && DebuggerLog.Localization)
							{
								Debug.LogWarning(string.Format("Texture \"{0}\" not found", fontTextureName), spriteTexts[i]);
							}
							string fontAssetName = string.Format("Fonts/{0}/{0}", current.fontName);
							lfi.fontAsset = Resources.Load(fontAssetName, typeof(TextAsset)) as TextAsset;
							if (lfi.fontAsset == null && DebuggerLog.Localization)
							{
								Debug.LogWarning(string.Format("Font asset \"{0}\" not found", fontAssetName), 																spriteTexts[i]);
							}
							usedFonts.Add(spriteTexts[i].spriteTextTag,lfi);
						}
						if (lfi.fontAsset == null || lfi.texture == null)
						{
							if (DebuggerLog.Localization)
							{
								Debug.Log(string.Format("Omitting {0}",spriteTexts[i].name), spriteTexts[i]);
							}
							continue;
						}
						
						// Changes the shared material, which affects every renderer that uses it.
						spriteTexts[i].renderer.sharedMaterial.mainTexture = lfi.texture;
						// Re-runs the text's Awake before SetFont applies the new font data.
						spriteTexts[i].Awake();
						spriteTexts[i].SetFont(lfi.fontAsset, spriteTexts[i].renderer.sharedMaterial);
					break;
					default:
						if (DebuggerLog.Localization)
						{
							Debug.Log(string.Format("Unknown tag \"{0}\"", spriteTexts[i].spriteTextTag));
						}
						continue;
				}
			}
			// Releases the previous language's font assets now that no text references them.
			Resources.UnloadUnusedAssets();
		}

		for (int i = 0; i < spriteTexts.Length; i++)
		{
			// Every text except those tagged "NotUpdate" gets its string refreshed, including
			// untagged and skipped ones.
			if(spriteTexts[i].spriteTextTag=="NotUpdate")continue;
			spriteTexts[i].UpdateLocalizedString();
		}
	}
	
	private void UpdateSpriteFont(SpriteText spriteText)
	{
	}
	
	/// <summary>
	/// Any system language not listed here falls back to English.
	/// </summary>
	public static int GetSystemLanguage()
	{
		switch(Application.systemLanguage)
		{
		case SystemLanguage.German:		return LanguageID.German;
		case SystemLanguage.French:		return LanguageID.French;
		case SystemLanguage.Italian:	return LanguageID.Italian;
		case SystemLanguage.Spanish:	return LanguageID.Espaniol;
		case SystemLanguage.Russian:	return LanguageID.Russian;
		case SystemLanguage.Japanese:	return LanguageID.Japanise;
		case SystemLanguage.Polish:		return LanguageID.Polish;
		case SystemLanguage.Chinese:	return LanguageID.Chinese;
		default:
			return LanguageID.English;
		}
	}

	public class LocalizableFontInfo
	{
		public TextAsset fontAsset;
		public Texture2D texture;
	}
}
