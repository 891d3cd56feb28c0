/*
 * Kinds of note, numbered 0 to 2, with Normal as the zero default.
 */
namespace Enums
{
public enum NoteType
{
	Normal,
	Long,
	Slide
}
}
