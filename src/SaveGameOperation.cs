/// <summary>
/// Selects whether a save-game operation reads or writes, with Read as the zero default.
/// </summary>
public enum SaveGameOperation
{
	Read,
	Write
}
