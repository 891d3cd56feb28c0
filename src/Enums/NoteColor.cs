/*
 * Gives each note one of two colours; Black is the zero default.
 */
namespace Enums
{
public enum NoteColor
{
	Black,
	White
}
}
