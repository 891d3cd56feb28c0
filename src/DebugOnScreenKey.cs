/*
 * A developer shortcut: its action runs when its key is pressed (Update) or when its on-screen
 * button is clicked (OnGUI). The owner calls both each frame.
 */
using System;
using UnityEngine;

public class DebugOnScreenKey
{
	public KeyCode keyCode;
	public string label;
	public Action action;
	public float width;

	public DebugOnScreenKey(KeyCode keyCode, string label, Action action, float width)
	{
		this.keyCode = keyCode;
		this.label = label;
		this.action = action;
		this.width = width;
	}

	public void Update()
	{
		if (Input.GetKeyDown(keyCode))
			action();
	}

	public void OnGUI()
	{
		if (GUILayout.Button(label, GUILayout.Width(width)))
			action();
	}
}
