/// <summary>
/// Read-only view of a leaderboard: its id and kept score.
/// </summary>
public interface ILeaderboard
{
	LeaderboardID Id { get; }

	int Score { get; }
}
