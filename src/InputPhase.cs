public enum InputPhase
{
	InputBegan,
	InputEnded,
	InputFocusOn,
	InputFocusOff,
	FocusOn,
	FocusOff
}
