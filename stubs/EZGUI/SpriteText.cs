// Stand-in for EZ GUI's SpriteText: a text component that keeps its string, font and localized id; it draws nothing.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public TextAsset font;
	public string localizedId;
	public string spriteTextTag;

	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public void Awake()
	{
		if (Localization.current != null)
			UpdateLocalizedString();
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		if (renderer != null)
			renderer.sharedMaterial = fontMaterial;
	}

	/// <summary>
	/// Shows the current language's message for localizedId; with no id or no such message the
	/// text stays as it is.
	/// </summary>
	public void UpdateLocalizedString()
	{
		string msg;
		if (!string.IsNullOrEmpty(localizedId) && Localization.current != null && Localization.current.TryGetMessage(localizedId, out msg))
			Text = msg;
	}
}
