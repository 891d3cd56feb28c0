/*
 * A note that, once caught, slides along the keyboard in its direction. While it slides (Moving),
 * each press of the next key in that direction moves the note over that key and adds to its
 * score. The slide ends at the edge of the keyboard or after maxSlideTime, and the score is
 * handed in. With the bot on, the bot steps through the keys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlideNote : Note
{
	public static bool Moving;
	public static Dictionary<BroadcastCollider, int> pianoKeysBrodcastColliderDict;
	public static Dictionary<BroadcastCollider, Vector3> pianoKeysPositionDict;

	public float maxSlideTime = 1.5f;
	public float botStepTime = 0.1f;

	private Enums.NoteSlideDirection direction;
	private bool sliding;
	private int currentKey;
	private float slideStartTime;
	private float nextBotStepTime;
	private bool nextKeyWasPressed;

	protected override void Awake()
	{
		base.Awake();
		// A slide cut short by leaving the level must not leave the flag on.
		Moving = false;
	}

	public void Use(int path, Enums.NoteSlideDirection direction)
	{
		if (!base.Use(path))
			return;
		this.direction = direction;
		sliding = false;
	}

	private int Step
	{
		get
		{
			return direction == Enums.NoteSlideDirection.Left ? -1 : 1;
		}
	}

	public override bool Catch()
	{
		if (!base.Catch())
			return false;

		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		sliding = true;
		Moving = true;
		currentKey = path;
		slideStartTime = Time.time;
		nextBotStepTime = Time.time + botStepTime;
		if (IsLastKey(currentKey))
			EndSlide();
		else
			nextKeyWasPressed = pianoInstance.keys[currentKey + Step].IsPressed;
		return true;
	}

	private bool IsLastKey(int key)
	{
		int next = key + Step;
		return next < 0 || next >= pianoInstance.keys.Length;
	}

	void Update()
	{
		if (!sliding)
			return;

		if (Time.time - slideStartTime > maxSlideTime)
		{
			EndSlide();
			return;
		}

		int next = currentKey + Step;
		if (Piano.noteEmitterInstance.enableBot && Time.time >= nextBotStepTime)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, currentKey);
			pianoInstance.Piano_Action(InputPhase.InputBegan, next);
		}

		// Only a new press of the next key counts, not one held from before.
		bool pressed = pianoInstance.keys[next].IsPressed;
		if (pressed && !nextKeyWasPressed)
			SlideTo(next);
		else
			nextKeyWasPressed = pressed;
	}

	private void SlideTo(int key)
	{
		currentKey = key;
		scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.onTapValue);

		Vector3 position = parentTransform.position;
		position.x = pianoKeysPositionDict[pianoInstance.keys[key].brodcastCollider].x;
		parentTransform.position = position;

		nextBotStepTime = Time.time + botStepTime;
		if (IsLastKey(key))
			EndSlide();
		else
			nextKeyWasPressed = pianoInstance.keys[key + Step].IsPressed;
	}

	private void EndSlide()
	{
		sliding = false;
		Moving = false;
		pianoInstance.keys[path].RemoveNote(this);
		scoreEmitterInstance.RemoveSingleScore(this);
		if (Piano.noteEmitterInstance.enableBot)
			pianoInstance.Piano_Action(InputPhase.InputEnded, currentKey);

		noteAnimation.Blend(scaleDown);
		Invoke(cleanObjectMethodName, noteAnimation[scaleDown].length);
	}
}
