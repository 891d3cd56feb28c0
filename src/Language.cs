/*
 * One language of the game: its messages (the MessageAsset resource
 * "Localization/Messages" + suffix, loaded by Load) and its fonts. Localized resources are found
 * by appending the suffix to the plain resource path.
 */
using UnityEngine;

public class Language
{
	public int languageId;
	public string name;
	public string suffix;
	public string culture;
	public string dateFormat;
	// Set for Japanese only; nothing in the game reads it.
	public bool flag;
	public string fontName;
	public string texName;

	private MessageAsset messages;

	public Language(int languageId, string name, string suffix, string culture, string dateFormat, bool flag, string fontName, string texName)
	{
		this.languageId = languageId;
		this.name = name;
		this.suffix = suffix;
		this.culture = culture;
		this.dateFormat = dateFormat;
		this.flag = flag;
		this.fontName = fontName;
		this.texName = texName;
	}

	public void Load()
	{
		messages = Resources.Load("Localization/Messages" + suffix, typeof(MessageAsset)) as MessageAsset;
		if (messages != null)
			messages.Initialize();
		else if (DebuggerLog.Localization)
			Debug.LogWarning("Messages not found for " + name);
	}

	public void Unload()
	{
		messages = null;
	}

	public bool TryGetMessage(string id, out string msg)
	{
		if (messages == null)
		{
			msg = null;
			return false;
		}
		return messages.TryGetMessage(id, out msg);
	}

	public T LoadLocalizedResource<T>(string path) where T : Object
	{
		T resource = Resources.Load(path + suffix, typeof(T)) as T;
		if (resource == null)
			resource = Resources.Load(path, typeof(T)) as T;
		return resource;
	}

	public TextAsset GetLocalizedSubtitle(string name)
	{
		return LoadLocalizedResource<TextAsset>("Subtitles/" + name);
	}
}
