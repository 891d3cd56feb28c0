/// <summary>
/// Read-only view of an achievement: its id and progress in percent.
/// </summary>
public interface IAchievement
{
	AchievementID Id { get; }

	float Progress { get; }
}
