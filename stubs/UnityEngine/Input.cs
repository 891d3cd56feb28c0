// Stand-in for Unity's Input: the host sets keys, mouse and touches before each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition;
		public static string inputString = "";
		/// <summary>
		/// This flag does nothing here: touches never drive the mouse buttons or position, as they
		/// do in Unity when it is true.
		/// </summary>
		public static bool simulateMouseWithTouches = true;

		public static bool GetKey(KeyCode key)
		{
			return s_Held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_Up.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static bool anyKeyDown
		{
			get { return s_Down.Count > 0; }
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		// Host side: a press or release shows as down or up for the next frame only.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && s_Held.Add(key))
				s_Down.Add(key);
			else if (!pressed && s_Held.Remove(key))
				s_Up.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			SetKey(KeyCode.Mouse0 + button, pressed);
		}

		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches;
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			inputString = "";
		}

		internal static void Reset()
		{
			s_Held.Clear();
			EndFrame();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			simulateMouseWithTouches = true;
		}
	}
}
