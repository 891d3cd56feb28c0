// Stand-in for Unity's enums, with Unity's values.
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		NotEditable = 8,
		HideAndDontSave = 13
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum CursorMode
	{
		Auto
	}

	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// This stub takes only one required type; Unity also has constructors taking two or three
		/// types.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is discarded here; Unity keeps it for the editor's Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
