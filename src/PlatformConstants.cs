/// <summary>
/// Key format strings, e.g. ACHIEVEMENT_{0} with 3 gives ACHIEVEMENT_3, plus counts;
/// LEADERBOARD_COUNT equals LeaderboardID.Last, which is 11.
/// </summary>
public static class PlatformConstants
{
	public const string ACHIEVEMENT_TEMPLATE = "ACHIEVEMENT_{0}";
	public const string LEADERBOARD_TEMPLATE = "LEADERBOARD_{0}";
	public const int ACHIEVEMENT_COUNT = 18;
	public const int LEADERBOARD_COUNT = (int)LeaderboardID.Last;
}
