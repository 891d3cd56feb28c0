// Stand-in for Unity's immediate mode GUI: layout calls do nothing; labels, buttons and fields
// are recorded for the host's look; a button (or toolbar item) returns true when the host asked
// to press its label, and a text field returns what the host typed into it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		static string s_Press;
		static int s_PressIndex;
		static int s_Seen;
		static readonly Dictionary<int, string> s_Typed = new Dictionary<int, string>();
		static int s_Field;

		public static Matrix4x4 matrix;

		// Host side: press the index-th button (or toolbar item) with this label in the next frame.
		public static void Press(string label, int index = 0)
		{
			s_Press = label;
			s_PressIndex = index;
			s_Seen = 0;
		}

		// Host side: the index-th text field drawn in the next frame returns this text.
		public static void Type(int index, string text)
		{
			s_Typed[index] = text;
		}

		internal static bool Pressed(string label)
		{
			if (s_Press == null || label != s_Press)
				return false;
			if (s_Seen++ != s_PressIndex)
				return false;
			s_Press = null;
			return true;
		}

		internal static string Field(string text)
		{
			int index = s_Field++;
			if (!s_Typed.TryGetValue(index, out string typed))
				return text;
			s_Typed.Remove(index);
			return typed;
		}

		internal static void Draw(string line)
		{
			Host.GuiDrawn.Add(new KeyValuePair<MonoBehaviour, string>(Host.s_GuiOwner, line));
		}

		internal static void EndFrame()
		{
			s_Seen = 0;
			s_Field = 0;
		}

		internal static void Reset()
		{
			s_Press = null;
			s_Typed.Clear();
			EndFrame();
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.Draw(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Draw("[" + text + "]");
			return GUI.Pressed(text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			string result = GUI.Field(text);
			GUI.Draw("{" + result + "}");
			return result;
		}

		public static int Toolbar(int selected, GUIContent[] contents, params GUILayoutOption[] options)
		{
			int result = selected;
			for (int i = 0; i < contents.Length; i++)
			{
				GUI.Draw((i == selected ? "(*" : "(") + contents[i].text + ")");
				if (GUI.Pressed(contents[i].text))
					result = i;
			}
			return result;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}
}
