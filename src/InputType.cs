/// <summary>
/// Source of input, either mouse or touch, with None as the zero default.
/// </summary>
public enum InputType
{
	None,
	Mouse,
	Touch
}
