/*
 * A note played with two keys at once: its own key and the next one. It queues itself on both,
 * and it is caught when the second of the two presses comes within maxTimeDelta seconds and
 * maxFrameDelta frames of the first. A single press counts as correct but catches nothing yet.
 */
using UnityEngine;

public class DoubleNote : Note
{
	public static float maxTimeDelta = 0.2f;
	public static int maxFrameDelta = 12;

	// Index 0 is the note's own key, index 1 the next key.
	private readonly bool[] keyPressed = new bool[2];
	private readonly float[] pressTime = new float[2];
	private readonly int[] pressFrame = new int[2];

	public override bool Use(int path)
	{
		if (!base.Use(path))
			return false;
		keyPressed[0] = false;
		keyPressed[1] = false;
		return true;
	}

	public override void EnterKey_PreGood()
	{
		base.EnterKey_PreGood();
		pianoInstance.keys[path + 1].AddNote(this);
	}

	public override void Perfect()
	{
		base.Perfect();
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path + 1);
			pianoInstance.Piano_Action(InputPhase.InputBegan, path + 1);
		}
	}

	public override bool Catch()
	{
		if (!inUse || noteState != NoteState.Use)
			return false;

		int pressed = pressedKeyId == path + 1 ? 1 : 0;
		int other = 1 - pressed;
		keyPressed[pressed] = true;
		pressTime[pressed] = Time.time;
		pressFrame[pressed] = Time.frameCount;

		if (!keyPressed[other]
			|| pressTime[pressed] - pressTime[other] > maxTimeDelta
			|| pressFrame[pressed] - pressFrame[other] > maxFrameDelta)
		{
			return true;
		}

		pianoInstance.keys[path].RemoveNote(this);
		pianoInstance.keys[path + 1].RemoveNote(this);
		base.Catch();

		noteAnimation.Blend(scaleDown);
		Invoke(cleanObjectMethodName, noteAnimation[scaleDown].length);

		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		scoreEmitterInstance.RemoveSingleScore(this);
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
			pianoInstance.Piano_Action(InputPhase.InputEnded, path + 1);
		}
		return true;
	}

	public override void ExitKey()
	{
		if (!inUse)
			return;
		base.ExitKey();
		// Presses out of the window may have taken it off its keys already; it still passed uncaught.
		pianoInstance.keys[path + 1].RemoveNote(this);
		scoreEmitterInstance.ResetMultiplier();
	}
}
