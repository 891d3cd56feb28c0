/*
 * A held note that draws a trail while the player keeps its piano key down. Use resets the trail,
 * timers and coroutine flags. The first Catch starts scoring and a catch timer, and later catches
 * add onTapValue to the note's score. The catch timer ends in Release, which stops scoring and
 * waits out the scale-down animation and the rest of the trail time before Drop. Drop waits for
 * whatever trail time remains, then CallBaseDrop resets everything and calls Note's Drop. Each
 * stage adds its elapsed time to the earlier ones, so the whole sequence lasts about one trail
 * length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboNote : Note
{
    public TrailRenderer trail;	

    private bool caught;
    /// <summary>
    /// Readonly with no initializer and no constructor in this class, so it stays 0 and every time
    /// limit below equals trailTime.
    /// </summary>
    private readonly float trailAdditionalTime;

    private float catchTime;
    private float catchCountdown;

    private float releaseTime;
    private float releaseCountdown;

    private float dropTime;

    /// <summary>
    /// Trail length in seconds from Use; it is also the total time budget shared by the catch,
    /// release and drop stages.
    /// </summary>
    private float trailTime;

    private string trailCatchCoroutineNameContinue = "TrailCatchCoroutineContinue";
    private string trailReleaseCoroutineNameContinue = "TrailReleaseCoroutineContinue";
    private string trailDropCoroutineNameContinue = "TrailDropCoroutineContinue";

    private string trailCatchCoroutineName = "TrailCatchCoroutine";
    private string trailReleaseCoroutineName = "TrailReleaseCoroutine";
    private string trailDropCoroutineName = "TrailDropCoroutine";

    private bool released;

    /// <summary>
    /// These flags stop a second start of a stage coroutine from running alongside the first; they
    /// are cleared in Use and when the drop finishes.
    /// </summary>
    private bool trailCatchCoroutineStarted;
    private bool trailReleaseCoroutineStarted;
    private bool trailDropCoroutineStarted;

    public void Use(int path, float lenght)
    {
        // if note is not in use, stop leftover coroutines
        if (!inUse)
        {
            // Coroutines started by name are stopped by name, so stages left over from an earlier
            // use cannot fire into this one.
            StopCoroutine(trailCatchCoroutineNameContinue);
            StopCoroutine(trailReleaseCoroutineNameContinue);
            StopCoroutine(trailDropCoroutineNameContinue);

            StopCoroutine(trailCatchCoroutineName);
            StopCoroutine(trailReleaseCoroutineName);
            StopCoroutine(trailDropCoroutineName);
        }

        // If base.Use refuses the note, the resets below are skipped.
        if (!base.Use(path))
            return;

        caught = false;
        released = false;
        trailTime = lenght;
        trail.time = trailTime;
        trail.enabled = true;
        trail.time = trailTime;

        catchTime = 0f;
        catchCountdown = 0f;
        releaseTime = 0f;
        releaseCountdown = 0f;
        dropTime = 0f;

        trailCatchCoroutineStarted = false;
        trailReleaseCoroutineStarted = false;
        trailDropCoroutineStarted = false;
    }

    public override bool Drop()
    {
        if (!inUse)
            return false;

        trail.enabled = false;
        noteState = NoteState.Drop;
        // The note is not reset yet; it finishes only after TrailDropCoroutine has waited out the
        // remaining trail time. Example: an uncaught note with trailTime 2 has zero catch and
        // release counts, so it waits the full 2 s.
        StartCoroutine(trailDropCoroutineName);

        return true;
    }

    void CallBaseDrop()
    {
        trail.enabled = false;
        trail.time = 0;

        trailCatchCoroutineStarted = false;
        trailReleaseCoroutineStarted = false;
        trailDropCoroutineStarted = false;

        catchTime = 0f;
        catchCountdown = 0f;
        releaseTime = 0f;
        releaseCountdown = 0f;
        dropTime = 0f;

        base.Drop();
    }

    public override bool Catch()
    {
        if (!base.Catch())
            return false;

        // Only the first catch of a use creates the score entry and starts the timer.
        if (!caught)
        {
            // release single score when note is not feeding
            scoreEmitterInstance.ReleaseSingleScore(this, parentTransform.position, scoreZone);

            StartCoroutine(trailCatchCoroutineName);
            caught = true;
        }
        else
        {
            // increment single score
            scoreEmitterInstance.GetNoteSingleScore(this).IncreaseScore(scoreEmitterInstance.onTapValue);
        }

        return true;
    }

    IEnumerator TrailCatchCoroutine()
    {
        if (trailCatchCoroutineStarted)
            yield break;
        trailCatchCoroutineStarted = true;
        catchTime = Time.time;
        // catchCountdown holds the seconds held so far and is read by the later stages; with
        // trailTime 2, the loop ends just after 2 s.
        while ((catchCountdown = Time.time - catchTime) <= trailTime + trailAdditionalTime)
            yield return 0;

        //!extremly important: call the release of the piano manually
        pianoInstance.keys[path].MarkRelease();

        // bot release
        if (Piano.noteEmitterInstance.enableBot)
        {
            // With the bot playing, no real key-up arrives, so the key-up is sent to the piano for
            // this path.
            pianoInstance.Piano_Action(InputPhase.InputEnded, path);
        }

        // Release stops the catch coroutines and starts the release stage.
        Release();
    }

    IEnumerator TrailReleaseCoroutine()
    {
        if (trailReleaseCoroutineStarted)
            yield break;
        trailReleaseCoroutineStarted = true;
        releaseTime = Time.time;
        noteAnimation.Blend(scaleDown);
        yield return new WaitForSeconds(noteAnimation[scaleDown].length);
        // Counts on from the time already held. Caught at 10 s and released at 11 s with trailTime
        // 2, catchCountdown is 1, so the loop ends after 12 s, the same moment an uninterrupted
        // hold would end; if the scale-down wait already passed that point, the loop exits at
        // once.
        while ((releaseCountdown = Time.time - releaseTime + catchCountdown) <= trailTime + trailAdditionalTime)
            yield return 0;

        Drop();
    }

    IEnumerator TrailReleaseCoroutineContinue()
    {
        if (trailReleaseCoroutineStarted)
            yield break;
        trailReleaseCoroutineStarted = true;
        noteAnimation.Blend(scaleDown);
        yield return new WaitForSeconds(noteAnimation[scaleDown].length);
        while ((releaseCountdown = Time.time - releaseTime + catchCountdown) <= trailTime + trailAdditionalTime)
            yield return 0;

        Drop();
    }

    IEnumerator TrailDropCoroutine()
    {
        if (trailDropCoroutineStarted)
            yield break;
        trailDropCoroutineStarted = true;
        dropTime = Time.time;
        // Adds the catch and release counts, so a note whose release stage used up the trail time
        // finishes in the same frame, while an uncaught note waits the full trailTime.
        while ((Time.time - dropTime + catchCountdown + releaseCountdown) <= trailTime + trailAdditionalTime)
            yield return 0;

        trail.enabled = false;
        trail.time = 0;
        trailCatchCoroutineStarted = false;
        trailReleaseCoroutineStarted = false;
        trailDropCoroutineStarted = false;
		
        CallBaseDrop();
    }

    IEnumerator TrailDropCoroutineContinue()
    {
        if (trailDropCoroutineStarted)
            yield break;
        trailDropCoroutineStarted = true;
        while ((Time.time - dropTime + catchCountdown + releaseCountdown) <= trailTime + trailAdditionalTime)
            yield return 0;

        trail.enabled = false;
        trail.time = 0;
        trailCatchCoroutineStarted = false;
        trailReleaseCoroutineStarted = false;
        trailDropCoroutineStarted = false;

        CallBaseDrop();
    }

    public override void Release()
    {
        // The released flag makes Release run once per use, so a key-up after the catch timer has
        // already released is ignored.
        if (!inUse || (released == true))
            return;

        released = true;
        noteState = NoteState.Release;

        // break them check points pipeline if already catch.. & released early as well
        StopCoroutine(trailCatchCoroutineName);
        StopCoroutine(trailCatchCoroutineNameContinue);
        scoreEmitterInstance.RemoveSingleScore(this);
        // continue
        StartCoroutine(trailReleaseCoroutineName);
    }

    public override void EnterKey_PreGood()
    {
        // Both of these overrides only forward to Note.
        base.EnterKey_PreGood();
    }

    public override void ExitKey()
    {
        base.ExitKey();
    }
}
