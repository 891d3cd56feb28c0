/*
 * Picks which movie of a level plays: Intro 0, Finisher 1 or Outro 2.
 */
namespace Enums
{
public enum LevelMovie
{
	Intro = 0,
	Finisher = 1,
	Outro = 2,
}
}
