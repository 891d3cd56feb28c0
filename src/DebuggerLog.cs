/*
 * Switches for the debug output of each part of the game. Only the texture list is on, as the
 * developer key F5 shows it.
 */
public static class DebuggerLog
{
	public static bool Menu = false;
	public static bool Exception = false;
	public static bool Global = false;
	public static bool Progress = false;
	public static bool Loading = false;
	public static bool Fade = false;
	public static bool TextureLoader = true;
	public static bool Cutscene = false;
	public static bool Localization = false;
}
