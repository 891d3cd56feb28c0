/// <summary>
/// Two movie quality settings, with Low as the zero default; IPlatform exposes one.
/// </summary>
public enum MovieQuality
{
	Low,
	High
}
