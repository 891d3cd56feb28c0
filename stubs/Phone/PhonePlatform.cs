/*
 * Stand-in for the game's phone platforms (iOS, Android, ...) and their game service, which are not
 * part of the source: it reports the platform that the Player's --platform names, and keeps files,
 * achievements and leaderboards as DesktopPlatform does (in memory, printed when shown).
 */
public class PhonePlatform : DesktopPlatform, IPlatform
{
	// The platform the host runs the game as; none keeps the desktop platform of the machine.
	public static GamePlatform Chosen;

	public new GamePlatform Platform
	{
		get
		{
			return Chosen;
		}
	}

	public new bool IsPlatform(GamePlatform platform)
	{
		return (Chosen & platform) == platform;
	}
}
