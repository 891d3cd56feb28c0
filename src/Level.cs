/// <summary>
/// Levels run from Austria 0 to Boss 9, menu screens start at 100, and GameIntro is 110.
/// </summary>
public enum Level
{
	Austria = 0,
	England,
	Greece,
	Argentina,
	USA,
	Sweden,
	Mongolia,
	Russia,
	Poland,
	Boss,
	Menu = 100,
    MenuHelp,
    MenuCredits,
    GameIntro = 110
}
