/*
 * A pooled bonus note that moves across the screen and can be caught once for bonus score. Use
 * places and animates it with its key label hidden. ConnectDelegate then makes it catchable by a
 * touch on its broadcast collider or by pressing a randomly chosen letter shown on the label.
 * Catch reports the gold catch, hands the score to the score emitter, plays the shrink animation
 * and schedules Drop, which stops everything and restores the stored transforms. The letter list
 * and the stored note scale and position are static, so all bonus notes share them, and each Awake
 * overwrites the stored transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusNote : Note
{
    public BroadcastCollider noteBrodcastCollider;
    public Collider boxCollider;
    public ParticleEmitter emitter;
    public SpriteText text;
    public static List<KeyCode> keyCodeList;

    private int score;
    private int keyCodeIdx;

    private static Vector3 parentOrginLRotation = Vector3.zero;
    private static Vector3 noteOrginLScale = Vector3.zero;
    private static Vector3 noteOrginLPosition = Vector3.zero;

    private readonly string bonusMove = "BonusMove";
    private Vector3 minLEulerAngles = new Vector3(0f, 0f, -30f);
    private Vector3 maxLEulerAngles = new Vector3(0f, 0f, 30f);

    private float lerp;
    private float lerpDuration = 0.75f;

    public static void InitKeyCodes()
    {
        // Collects the letters A to Z, relying on their KeyCode values being consecutive. It
        // leaves out any value found in ProgressManager's KeyCodes, so a bonus key never coincides
        // with one of those.
        keyCodeList = new List<KeyCode>();
        List<int> pkCodeList = ProgressManager.Instance.KeyCodes;
        for (int i = (int)KeyCode.A; i <= (int)KeyCode.Z; i++)
        {
            if (!pkCodeList.Contains(i))
                keyCodeList.Add((KeyCode)i);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        noteOrginLScale = noteTransform.localScale;
        noteOrginLPosition = noteTransform.localPosition;
        // The list is built once for all instances; later Awakes reuse it.
        if (keyCodeList == null)
            InitKeyCodes();
    }
	
	public void EnableEmitter()
	{
		// "emitter.enabled = true" - crashes in some reason. this is work around
		emitter.emit = true;
	}

    public void ConnectDelegate()
    {
        noteState = NoteState.ConnectDelegate;
        boxCollider.enabled = true;
        boxCollider.collider.enabled = true;
        emitter.emit = true;

        // Range with ints excludes its upper bound, so the index is valid whenever the list is
        // non-empty.
        keyCodeIdx = UnityEngine.Random.Range(0, keyCodeList.Count);
        if (text != null)
        {
            text.transform.parent.gameObject.SetActive(true);
            text.Text = keyCodeList[keyCodeIdx].ToString();
        }

        // Subscribed here and removed again in Catch and Drop. Removing a freshly created delegate
        // works because delegates compare equal by target and method.
        noteBrodcastCollider.Input += new BroadcastCollider.InputEventHandler(Catch);

        if (NoteEmitter.Instance.enableBot)
        {
        }
    }

    void Catch(InputPhase phase, BroadcastCollider brodcatCollider)
    {
        // Only the start of a touch counts, so the matching end event does nothing.
        if (phase != InputPhase.InputBegan)
        {
            return;
        }		
        Debug.Log("CATCH!");
        noteState = NoteState.Catch;
        boxCollider.enabled = false;
        boxCollider.collider.enabled = false;
        noteBrodcastCollider.Input -= new BroadcastCollider.InputEventHandler(Catch);
        NoteEmitter.gameUIInstance.goldCatch();
        // animation testing
        parentAnimation.Stop();
        noteAnimation.CrossFade(fastRotation, 0.2f); // Should be enough blend to make the transition seamlessly
        noteAnimation.Blend(scaleDown);
        // Drop runs once the shrink animation has had time to finish.
        Invoke("Drop", noteAnimation[scaleDown].length);

        scoreEmitterInstance.ReleaseBonusSingleScore(this, noteTransform.position, score);
        scoreEmitterInstance.RemoveSingleScore(this);
    }

    public void Use(Vector3 lPosition, int score)
    {
        // A note already in use ignores further Use calls until Drop frees it.
        if (inUse)
            return;

        inUse = true;
        if (text != null)
        {
            text.transform.parent.gameObject.SetActive(false);
        }
        this.score = score;

        parentTransform.localPosition = lPosition;
        emitter.emit = false;
        
        parentAnimation.Play(bonusMove);
        noteAnimation.Play(slowRotation);

        noteState = NoteState.Use;
    }

    public void Drop()
    {
        // The inUse guard makes repeated Drop calls do nothing.
        if (!inUse)
            return;

        inUse = false;
        noteState = NoteState.Unused;
        parentAnimation.Stop();
        noteAnimation.Stop();
        emitter.emit = false;
        boxCollider.enabled = false;
        boxCollider.collider.enabled = false;
        noteBrodcastCollider.Input -= new BroadcastCollider.InputEventHandler(Catch);

        noteTransform.localScale = noteOrginLScale;
        noteTransform.localPosition = noteOrginLPosition;
        noteTransform.localEulerAngles = noteOrginLRotation;

        parentTransform.localPosition = parentOrginLPosition;
        parentTransform.localEulerAngles = parentOrginLRotation;
    }

    IEnumerator LEulerAnglesCoroutine()
    {
        while (inUse)
        {
            // PingPong makes lerp run from 0 to 1 and back every 1.5 s. At Time.time 1.0, PingPong
            // gives 0.5, so lerp is 0.667 and the z angle is 10 degrees.
            lerp = Mathf.PingPong(Time.time, lerpDuration) / lerpDuration;
            parentTransform.localEulerAngles = Vector3.Lerp(minLEulerAngles, maxLEulerAngles, lerp);

            yield return 0;
        }
    }

    void Update()
    {
        // Key presses count only while the note is catchable, so a press before ConnectDelegate or
        // after Catch is ignored; Catch receives no collider from this path.
        if (noteState == NoteState.ConnectDelegate && Input.GetKeyDown(keyCodeList[keyCodeIdx]))
        {
            Catch(InputPhase.InputBegan, null);
        }
    }
}
