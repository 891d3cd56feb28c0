/// <summary>
/// Top-level play mode: Campaign, SingleChapter or Movie, with Campaign as the zero default.
/// </summary>
public enum GameMode
{
	Campaign,
	SingleChapter,
	Movie
}
