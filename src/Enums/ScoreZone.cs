/*
 * Hit grades numbered upward from Good at 0 to Perfect at 2.
 */
namespace Enums
{
public enum ScoreZone
{
	Good,
	Excellent,
	Perfect
}
}
