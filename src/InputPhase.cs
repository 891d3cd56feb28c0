/// <summary>
/// Phases of an input event, with None as the zero default for no phase.
/// </summary>
public enum InputPhase
{
	None,
	InputBegan,
	InputEnded,
	InputFocusOn,
	InputFocusOff,
	FocusOn,
	FocusOff
}
