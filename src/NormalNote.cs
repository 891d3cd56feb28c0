/*
 * Handles a tap note. A catch plays the shrink clip and schedules Drop by name for when that clip
 * ends. It also releases and removes the note's pending score and, with the bot on, ends the bot's
 * press. Release does nothing beyond its guard.
 */
using UnityEngine;

public class NormalNote : Note
{
  public NormalNote()
  {


  }

	public override bool Use(int path)
	{

    return base.Use(path);

	}
	
	public override bool Drop()
	{
		if (!base.Drop())
			return false;
		return true;
	}
	
	public override bool Catch()
	{
		if (!base.Catch())
			return false;
		
		noteAnimation.Blend(scaleDown);
		// cleanObjectMethodName is "Drop", so this delayed call is what frees the note.
		Invoke(cleanObjectMethodName, noteAnimation[scaleDown].length);
		
		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		scoreEmitterInstance.RemoveSingleScore(this);
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
		}
		
		return true;
	}
	
	public override void Release()
	{
		if (!inUse)
			return;
	}
	
	public override void EnterKey_PreGood()
	{
		base.EnterKey_PreGood ();
	}
	
	public override void ExitKey()
	{
		base.ExitKey();
	}
}
