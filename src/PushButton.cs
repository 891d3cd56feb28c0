/*
 * A button that clicks when a press that began on its BroadcastCollider is released on it. Moving
 * the press off the button cancels it; a disabled button ignores input.
 */
using UnityEngine;

public class PushButton : BaseButton
{
	public BroadcastCollider bcoll;

	private bool pressed;

	public override void Awake()
	{
		base.Awake();
		if (bcoll == null)
			bcoll = GetComponent<BroadcastCollider>();
		if (bcoll != null)
			bcoll.Input += bcoll_Input;
	}

	private void bcoll_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider)
	{
		if (!enabled)
			return;

		switch (inputPhase)
		{
			case InputPhase.InputBegan:
				pressed = true;
				break;

			case InputPhase.InputFocusOff:
				pressed = false;
				break;

			case InputPhase.InputEnded:
				if (pressed)
				{
					pressed = false;
					OnClick(this);
				}
				break;
		}
	}
}
