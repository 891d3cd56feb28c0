/// <summary>
/// Stages of a level, numbered from Intro at 0 to Outro at 5.
/// </summary>
public enum LevelStage
{
	Intro = 0,
	Versus = 1,
	Level = 2,
	Finisher = 3,
	Globe = 4,
	Outro = 5
}
