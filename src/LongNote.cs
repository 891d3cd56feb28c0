/*
 * Drives a held note whose trail length sets how long it scores. Use arms the note. Catch releases
 * the pending score and starts a coroutine that adds a fixed value for each tenth of a second
 * held. Release, or the end of that window, stops the scoring and starts a shrink-then-wait
 * coroutine that calls Drop. Drop starts a further wait so the trail can fade, then clears the
 * trail and every timer and hands over to the base Drop. The fields catchCountdown and
 * releaseCountdown carry elapsed time from one phase into the next, so the waits together span
 * trailTime plus trailAdditionalTime.
 */
using System.Collections;
using UnityEngine;

public class LongNote : Note
{
	public TrailRenderer trail;
	
	float catchTime;
	float catchCountdown;
	float releaseTime;
	float releaseCountdown;
	float dropTime;
	float trailTime;
	readonly float trailAdditionalTime;
	bool released;
	int catchSecond;
	
	bool trailCatchCoroutineStarted;
	bool trailReleaseCoroutineStarted;
	bool trailDropCoroutineStarted;

	/// <summary>
	/// Coroutines are started and stopped by these names, and StopCoroutine with a string only
	/// stops coroutines started with that same string.
	/// </summary>
	readonly string trailCatchCoroutineNameContinue = "TrailCatchCoroutineContinue";
	readonly string trailReleaseCoroutineNameContinue = "TrailReleaseCoroutineContinue";
	readonly string trailDropCoroutineNameContinue = "TrailDropCoroutineContinue";
	
	readonly string trailCatchCoroutineName = "TrailCatchCoroutine";
	readonly string trailReleaseCoroutineName = "TrailReleaseCoroutine";
	readonly string trailDropCoroutineName = "TrailDropCoroutine";
	
	/// <summary>
	/// Any timing coroutine left over from an earlier use is stopped, but only while the note is
	/// free. base.Use then refuses a note that is already in use. The length is in seconds and
	/// becomes the trail's time.
	/// </summary>
	public void Use(int path, float lenght)
	{
		if (!inUse)
		{
			StopCoroutine (trailCatchCoroutineNameContinue);
			StopCoroutine (trailReleaseCoroutineNameContinue);
			StopCoroutine (trailDropCoroutineNameContinue);
			StopCoroutine (trailCatchCoroutineName);
			StopCoroutine (trailReleaseCoroutineName);
			StopCoroutine (trailDropCoroutineName);
		}
		if (!base.Use (path))
			return;

		released = false;
		trailTime = lenght;
		trail.time = trailTime;
		trail.enabled = true;
		trail.time = trailTime;
		// These countdowns are zeroed because each later phase adds them into its own wait
		// condition.
		catchTime = 0;
		catchCountdown = 0;
		releaseTime = 0;
		releaseCountdown = 0;
		dropTime = 0;
		trailCatchCoroutineStarted = false;
		trailReleaseCoroutineStarted = false;
		trailDropCoroutineStarted = false;
	}
	
	/// <summary>
	/// Sets the state to Drop before the delayed base drop, so base Drop never sees state Use and
	/// does not call ResetAllPerfect for this note. Returns true at once, but the note stays in use
	/// until TrailDropCoroutine ends.
	/// </summary>
	public override bool Drop()
	{
		if (!inUse)
			return false;
		noteState = NoteState.Drop;
		StartCoroutine (trailDropCoroutineName);		
		return true;
	}
	
	/// <summary>
	/// Clears the trail and all timers so the pooled note starts clean, then runs the shared Drop
	/// reset.
	/// </summary>
	void CallBaseDrop()
	{
		trail.enabled = false;
		trail.time = 0;
		trailCatchCoroutineStarted = false;
		trailReleaseCoroutineStarted = false;
		trailDropCoroutineStarted = false;		
		
		catchTime = 0;
		catchCountdown = 0;
		releaseTime = 0;
		releaseCountdown = 0;
		dropTime = 0;
		base.Drop();
	}
	
	public override bool Catch()
	{
		if (!base.Catch ())
			return false;
		scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);
		StartCoroutine (trailCatchCoroutineName);		
		return true;
	}
	
	/// <summary>
	/// Each frame measures the time since the catch. Within trailTime, a rise in the rounded tenth
	/// count adds one oneTenthSecondValue, at most once per frame. At 0.34 s the count is 3, so
	/// with catchSecond at 2 one increment happens. A frame jump from 0.1 s to 0.36 s (count 1 to
	/// 4) still adds only one. After the extra time, the key is marked released, the bot ends its
	/// press, and Release runs.
	/// </summary>
	IEnumerator TrailCatchCoroutine()
	{
		if (trailCatchCoroutineStarted)
			yield break;
		
		trailCatchCoroutineStarted = true;
		catchTime = Time.time;
		catchSecond = 0;
		
		while ((catchCountdown = Time.time - catchTime) <= trailTime + trailAdditionalTime)
		{
			
			if (catchCountdown <= trailTime)
			{
				if (catchSecond < Mathf.RoundToInt(catchCountdown * 10))
				{
					scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.oneTenthSecondValue);
					catchSecond = Mathf.RoundToInt(catchCountdown * 10);
				}
			}
			
			yield return 0;
		}
		
		pianoInstance.keys[path].MarkRelease();
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
		}
		
		Release ();
	}
	
	/// <summary>
	/// Works like TrailCatchCoroutine but keeps the existing catchTime and catchSecond, so counting
	/// resumes instead of restarting.
	/// </summary>
	IEnumerator TrailCatchCoroutineContinue()
	{
		if (trailCatchCoroutineStarted)
			yield break;
		
		trailCatchCoroutineStarted = true;
		
		while ((catchCountdown = Time.time - catchTime) <= trailTime + trailAdditionalTime)
		{
			if (catchCountdown <= trailTime)
			{
				if (catchSecond < Mathf.RoundToInt(catchCountdown * 10))
				{
					scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.oneTenthSecondValue);
					catchSecond = Mathf.RoundToInt(catchCountdown * 10);
				}
			}
			
			yield return 0;
		}
		
		pianoInstance.keys[path].MarkRelease();
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
		}
		
		Release ();
	}
	
	/// <summary>
	/// Plays the shrink clip and waits for its length. It then waits until the time since release
	/// plus the held time reaches the full window, and calls Drop. For example, with a 2 s window
	/// and a release after 0.5 s held, Drop comes 1.5 s after release, or after the clip if the
	/// clip is longer.
	/// </summary>
	IEnumerator TrailReleaseCoroutine()
	{
		if (trailReleaseCoroutineStarted)
			yield break;
		
		trailReleaseCoroutineStarted = true;
		releaseTime = Time.time;
		noteAnimation.Blend (scaleDown);
		yield return new WaitForSeconds (noteAnimation[scaleDown].length);
		
		while ((releaseCountdown = Time.time - releaseTime + catchCountdown) <= trailTime + trailAdditionalTime)
		{
			yield return 0;
		}
		
		Drop ();
	}
	
	/// <summary>
	/// Works like TrailReleaseCoroutine but keeps the existing releaseTime.
	/// </summary>
	IEnumerator TrailReleaseCoroutineContinue()
	{
		if (trailReleaseCoroutineStarted)
			yield break;
		
		trailReleaseCoroutineStarted = true;
		noteAnimation.Blend (scaleDown);
		yield return new WaitForSeconds (noteAnimation[scaleDown].length);
		
		while ((releaseCountdown = Time.time - releaseTime + catchCountdown) <= trailTime + trailAdditionalTime)
		{
			yield return 0;
		}
		
		Drop ();
	}
	
	/// <summary>
	/// Waits until the time since the drop plus both earlier countdowns reaches the window. A note
	/// dropped with no catch or release waits the full trailTime, so its trail can fade. A note
	/// released after the window has passed drops right away.
	/// </summary>
	IEnumerator TrailDropCoroutine()
	{
		if (trailDropCoroutineStarted)
			yield break;
		
		trailDropCoroutineStarted = true;
		dropTime = Time.time;
		
		while (Time.time - dropTime + catchCountdown + releaseCountdown <= trailTime + trailAdditionalTime)
		{
			yield return 0;
		}
		
		trail.enabled = false;
		trail.time = 0;
		trailCatchCoroutineStarted = false;
		trailReleaseCoroutineStarted = false;
		trailDropCoroutineStarted = false;
		
		CallBaseDrop();
	}
	
	/// <summary>
	/// Works like TrailDropCoroutine but keeps the existing dropTime.
	/// </summary>
	IEnumerator TrailDropCoroutineContinue()
	{
		if (trailDropCoroutineStarted)
			yield break;
		
		trailDropCoroutineStarted = true;
		
		while (Time.time - dropTime + catchCountdown + releaseCountdown <= trailTime + trailAdditionalTime)
		{
			yield return 0;
		}
		
		trail.enabled = false;
		trail.time = 0;
		trailCatchCoroutineStarted = false;
		trailReleaseCoroutineStarted = false;
		trailDropCoroutineStarted = false;
		
		CallBaseDrop();
	}
	
	/// <summary>
	/// Does nothing when the note is free or already released, so the natural end of a hold and a
	/// player release cannot both run. Score ticks are stopped and the pending score removed before
	/// the release wait starts.
	/// </summary>
	public override void Release()
	{
		if (!inUse || released)
			return;
		
		released = true;
		noteState = NoteState.Release;

		StopCoroutine (trailCatchCoroutineName);
		StopCoroutine (trailCatchCoroutineNameContinue);

		scoreEmitterInstance.RemoveSingleScore(this);
		StartCoroutine (trailReleaseCoroutineName);
	}
	
	public override void EnterKey_PreGood()
	{
		base.EnterKey_PreGood ();
	}
	
	public override void ExitKey()
	{
		base.ExitKey ();
	}
}
