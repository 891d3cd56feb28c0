/*
 * Names the help topics and holds the screen's help item components.
 */
using UnityEngine;

public class GameHelpScreen : MonoBehaviour {

	public enum HelpTtem
	{
		Piano,
		Multiplier,
		Messages,
		Strings,
		SuperAttacks,
		Pause,
		Score,
		Power
	}

	public GameHelpItem[] helpItems;

	void Awake()
	{
	}
}
