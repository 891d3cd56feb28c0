/// <summary>
/// Leaderboard ids run from 0 to 10, and Last is 11, which PlatformConstants uses as the
/// leaderboard count.
/// </summary>
public enum LeaderboardID
{
	austria=0,
	anglia=1,
	grecja=2,
	argentyna=3,
	usa=4,
	szwecja=5,
	mongolia=6,
	rosja=7,
	gdynia=8,
	final=9,
	campaign=10,
	Last = campaign + 1
}
