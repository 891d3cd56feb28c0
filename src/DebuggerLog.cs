/*
 * Switches for the debug output of each part of the game; all off unless a developer turns them on.
 */
public static class DebuggerLog
{
	public static bool Menu = false;
	public static bool Exception = false;
	public static bool Global = false;
	public static bool Progress = false;
	public static bool Loading = false;
	public static bool Fade = false;
	public static bool TextureLoader = false;
	public static bool Cutscene = false;
	public static bool Localization = false;
}
