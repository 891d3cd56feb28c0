/// <summary>
/// Level screen phase: Game while playing, Pause when paused, End after results.
/// </summary>
public enum GameState
{
	Game,
	Pause,
	End
}
