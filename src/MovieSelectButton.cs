/*
 * A movie button with a timed press highlight. bcoll input events move it through
 * MovieButtonState, and Update runs the matching fade of the frame renderers between normalColor
 * and selectedColor. Click is raised only after a release has faded the frame back to normal. The
 * button stores itself as bcoll's userData so that MovieSlider can call OnButtonMoved during a
 * drag, which cancels a pending selection without clicking.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class MovieSelectButton : BaseButton, IButtonNotification
{
	public enum MovieButtonState
	{
        Disabled,
		Normal,
		SelectedIn,
		SelectedOut,
		Selected,
		ClickToSelected,
		ClickToNormal,
	}

    public BroadcastCollider bcoll;

    public SpriteRenderer[] frameRenderers;

	public Renderer movieIconRenderer;

	protected MovieButtonState State;

	protected bool beganSend = false, waiting = false;

	/// <summary>
	/// For the first DELAY_TIME after a press the colour does not change; after that the fade takes
	/// FADE_TIME, about 0.167 s.
	/// </summary>
	private static float DELAY_TIME = 0.1f;
	private static float FADE_TIME = 1.0f/6.0f;

	protected float normalizedPress = 0.0f;
	protected float pushTime = -1;
	protected bool clicked = false;


    protected Color normalColor = new Color(  0.0f,  0.0f,  0.0f, 1.0f);
    protected Color selectedColor = new Color(1.0f, 0.78f, 0.0f, 1.0f);

	public override void Awake()
	{
		base.Awake();
		State = MovieButtonState.Normal;
		bcoll.Input += bcoll_Input;
		bcoll.userData = this;
	}

    public override void EnableButton(bool state)
    {
        base.EnableButton(state);

		movieIconRenderer.gameObject.SetActive(state);
		// Turning off the collider means a disabled button receives no presses from bcoll.
		bcoll.collider.enabled = state;
    }

	private void bcoll_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider)
	{
		switch (inputPhase)
		{
			case InputPhase.InputBegan:
				if(State==MovieButtonState.Normal)
				{
					clicked = false;
					pushTime = Time.time;
                    normalizedPress = 0;
					State = MovieButtonState.SelectedIn;
				}

				break;

			case InputPhase.InputEnded:

                 // A release after full selection fades back and then clicks. A quick release
                 // before selection completes first finishes the fade-in in ClickToSelected, and
                 // only then fades back and clicks.
                 if (State == MovieButtonState.Selected)
                {
                    clicked = true;
                    pushTime = Time.time;
                    State = MovieButtonState.ClickToNormal;
                }else if(State==MovieButtonState.SelectedIn)
                {
                       clicked = true; 
                       State = MovieButtonState.ClickToSelected;
                        
                }


				break;

            case InputPhase.InputFocusOff:

				// If focus is lost during or after the fade-in, the button fades back to Normal
				// without a click.
				if(State==MovieButtonState.Selected || State==MovieButtonState.SelectedIn)
					{
						clicked = inputPhase == InputPhase.InputEnded;
						pushTime = Time.time;
						State = MovieButtonState.SelectedOut;
				}

				break;
		}
	}

	protected override void Update()
	{
		base.Update();
		switch (State){


			case MovieButtonState.SelectedIn:
				UpdateSelectedIn();
				break;


			case MovieButtonState.SelectedOut:

				UpdateSelectedOut();

				break;

			case MovieButtonState.ClickToNormal:

				UpdateClickToNormal();

				break;
			case MovieButtonState.ClickToSelected:

				UpdateClickToSelected();

				break;
		}
	}

	private void UpdateSelectedIn()
	{
		float diff = Time.time - pushTime;
		if (diff > DELAY_TIME)
		{
			// For example, 0.15 s after the press normalizedPress is (0.15 - 0.1) / 0.1667, about
			// 0.3. Color.Lerp clamps its factor, so the overshoot on the last frame still yields
			// selectedColor.
			normalizedPress = (diff - DELAY_TIME)/FADE_TIME;
			if (normalizedPress >= 1)
			{
				State = MovieButtonState.Selected;
				diff = 1.0f;
			}

			for (int i = 0; i < frameRenderers.Length; ++i)
			{
                frameRenderers[i].color = Color.Lerp(normalColor, selectedColor, normalizedPress);
			}
		}
	}

	private void UpdateClickToSelected()
	{
		float diff = Time.time - pushTime;
		if (diff > DELAY_TIME)
		{
			normalizedPress = (diff - DELAY_TIME) / FADE_TIME;
			if (normalizedPress >= 1)
			{
				// pushTime restarts here so that the fade-out in ClickToNormal begins from full
				// selectedColor.
				pushTime = Time.time;
				State = MovieButtonState.ClickToNormal;
				diff = 1.0f;
			}

			for (int i = 0; i < frameRenderers.Length; ++i)
			{
				frameRenderers[i].color = Color.Lerp(normalColor, selectedColor, normalizedPress);
			}
		}
	}

	private void UpdateSelectedOut()
	{
		float diff = Time.time - pushTime;
		normalizedPress = diff/FADE_TIME;
		if (normalizedPress >= 1)
		{
			State = MovieButtonState.Normal;
			diff = 1.0f;
		}

		for (int i = 0; i < frameRenderers.Length; ++i)
		{
            frameRenderers[i].color = Color.Lerp(selectedColor, normalColor, normalizedPress);
		}
	}

	private void UpdateClickToNormal()
	{
		float diff = Time.time - pushTime;
		normalizedPress = diff/FADE_TIME;
		if (normalizedPress >= 1)
		{
			State = MovieButtonState.Normal;
			diff = 1.0f;
		}

		for (int i = 0; i < frameRenderers.Length; ++i)
		{
            frameRenderers[i].color = Color.Lerp(selectedColor, normalColor, normalizedPress);
		}
		// Click is raised once, on the frame the fade-out reaches Normal.
		if (State == MovieButtonState.Normal)
		{
			OnClick(this);
		}
	}

	public void OnButtonMoved(float delta)
	{
		switch (State)
		{

			case MovieButtonState.SelectedIn:
				// Moving pushTime back by (1 - normalizedPress) * FADE_TIME starts the fade-out at
				// the current colour. At 0.4 selected, for example, it starts 0.6 of the way back
				// to normal. The click states are not affected here, so a tap that was already
				// released still clicks.
				pushTime = Time.time - (1.0f - normalizedPress)*FADE_TIME;
				State = MovieButtonState.SelectedOut;
				break;
			case MovieButtonState.Selected:
				pushTime = Time.time;
				State = MovieButtonState.SelectedOut;
				break;
		}
	}



}
