/*
 * Gives the direction a slide note moves in; Left is the zero default.
 */
namespace Enums
{
public enum NoteSlideDirection
{
	Left,
	Right
}
}
