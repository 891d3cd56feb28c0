/*
 * Holds the platform the game runs on. Initialize makes it once; Current is null before that.
 */
public static class Platform
{
	private static IPlatform current;

	public static IPlatform Current
	{
		get
		{
			return current;
		}
	}

	public static void Initialize()
	{
		if (current != null)
			return;
		current = PhonePlatform.Chosen != 0 ? new PhonePlatform() : new DesktopPlatform();
		current.Initialize();
	}
}
