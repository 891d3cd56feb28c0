/*
 * Base for pooled notes. Use claims a free note and plays the path clip picked by its path index.
 * The zone methods move scoreZone from Good through Excellent to Perfect and back, recolouring the
 * flare. Catch or Drop ends the run. While the note is in the key area it is registered with its
 * key, and ExitKey unregisters it. Shared services are reached through static fields, and static
 * events tell listeners when the Perfect or Excellent zone is reached.
 */
using UnityEngine;
using System.Collections.Generic;

public class Note : MonoBehaviour
{
  public Note()
  {


  }

	public delegate void PerfectZoneReachedEventHandler();
	public delegate void ExcellentZoneReachedEventHandler();
	
	public static event PerfectZoneReachedEventHandler PerfectZoneReached;
	public static event ExcellentZoneReachedEventHandler ExcellentZoneReached;
	
	public enum NoteState
	{
		Unused,
		Use,
		Catch,
		Drop,
		ConnectDelegate,
		Release
	}

	protected static Vector3 parentOrginLPosition = Vector3.zero;
	protected static Vector3 noteOrginLScale = Vector3.one;
	protected static Vector3 noteOrginLRotation = Vector3.zero;
	
	protected static Dictionary<Enums.ScoreZone, Color> lanceFlareColorDict = new Dictionary<Enums.ScoreZone, Color>
	{
		{ Enums.ScoreZone.Good, Color.green },
		{ Enums.ScoreZone.Excellent, Color.blue },
		{ Enums.ScoreZone.Perfect, Color.red },
	};
	
	protected NoteState noteState;

	public static Piano pianoInstance;
	public static ScoreEmitter scoreEmitterInstance;
	
	public Animation parentAnimation;
	public Animation noteAnimation;
	
	public Transform parentTransform;
	public Transform noteTransform;
	
	public LensFlare lanceFlareComponent;
	
	protected bool inUse;
	protected int path;
	protected Enums.ScoreZone scoreZone;
	protected int pressedKeyId;
	
	/// <summary>
	/// Path indexes 0 to 6 select clip names here, and an index outside that range throws in Use.
	/// </summary>
	protected readonly string[] movePath = new string[]
	{
		"0", "1", "2", "3", "4", "5", "6"
	};
	
	protected readonly string cleanObjectMethodName = "Drop";
	protected readonly string slowRotation = "SlowRotation";
	protected readonly string fastRotation = "FastRotation";
	protected readonly string scaleDown = "ScaleDown";
	
	/// <summary>
	/// Every note's Awake clears all subscribers of both static events, so listeners have to
	/// subscribe after the notes wake.
	/// </summary>
	protected virtual void Awake()
	{
		if (PerfectZoneReached != null)
			PerfectZoneReached = null;
		if (ExcellentZoneReached != null)
			ExcellentZoneReached = null;
	}
	
	void Start()
	{
		ScoreEmitter.ReleaseBonusNote += ReleaseBonusNote;
	}
	
	/// <summary>
	/// Every note receives this static event, so the comparison keeps only the note the score
	/// belongs to.
	/// </summary>
	protected virtual void ReleaseBonusNote(Note note, int score)
	{
		if (!Equals(note))
			return;
		
		Piano.noteEmitterInstance.ReleaseBonusNote(parentTransform.localPosition, score);
	}
	
	public bool InUse
	{
		get
		{
			return inUse;
		}
	}
	
	/// <summary>
	/// Returns false for a note already in use, which lets the pool loops move on. The clip is
	/// rewound so a reused note starts at the beginning of its path.
	/// </summary>
	public virtual bool Use(int path)
	{
		if (inUse)
			return false;
		noteState = NoteState.Use;
		inUse = true;
		this.path = path;
		pressedKeyId = -1;

		parentAnimation.Rewind(movePath[path]);
		parentAnimation.Play(movePath[path]);
		noteAnimation.Play(slowRotation);
		return true;
	}
	
	/// <summary>
	/// A note dropped while still in state Use was never caught, so the GUI perfect tally is reset.
	/// The flare, animations and transforms are restored to the static origins so the pooled object
	/// can be reused.
	/// </summary>
	public virtual bool Drop()
	{
		if (!inUse)
			return false;
		inUse = false;
		if (noteState == NoteState.Use)
			GameGUI.Instance.ResetAllPerfect();
		noteState = NoteState.Unused;
		
		lanceFlareComponent.brightness = 0;
		lanceFlareComponent.color = lanceFlareColorDict[Enums.ScoreZone.Good];

		parentAnimation.Stop();
		noteAnimation.Stop();
		parentTransform.localPosition = parentOrginLPosition;
		noteTransform.localScale = noteOrginLScale;
		noteTransform.localEulerAngles = noteOrginLRotation;
		return true;
	}
	
	/// <summary>
	/// The GUI counts the catch only on the first call, because later calls already see state
	/// Catch.
	/// </summary>
	public virtual bool Catch()
	{
		if (!inUse)
			return false;

		if (noteState != NoteState.Catch)
			NoteEmitter.gameUIInstance.IncreaseCaughtNoteAmount();
		noteState = NoteState.Catch;
		parentAnimation.Stop();
		noteAnimation.CrossFade(fastRotation, 0.2f);
		return true;
	}
	
	public virtual void Release()
	{

	}
	
	/// <summary>
	/// Registering with the path's key is what lets that key find this note, and ExitKey removes
	/// the registration.
	/// </summary>
	public virtual void EnterKey_PreGood()
	{
		scoreZone = Enums.ScoreZone.Good;
		lanceFlareComponent.brightness = 10;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
		pianoInstance.keys[path].AddNote(this);
	}
	
	public virtual void PreExcellent()
	{
		scoreZone = Enums.ScoreZone.Excellent;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
		if (ExcellentZoneReached != null)
			ExcellentZoneReached();
	}

	public virtual void Perfect()
	{
		scoreZone = Enums.ScoreZone.Perfect;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
		if (PerfectZoneReached != null)
			PerfectZoneReached();
		// With the bot on, a press is simulated at the perfect point by ending and then beginning
		// input on this path.
		if (Piano.noteEmitterInstance.enableBot)
		{
			pianoInstance.Piano_Action(InputPhase.InputEnded, path);
			pianoInstance.Piano_Action(InputPhase.InputBegan, path);
		}
	}
	
	public virtual void SetPressedKey(int keyId)
	{
		pressedKeyId = keyId;
	}
	
	public virtual void PostExcellent()
	{
		scoreZone = Enums.ScoreZone.Excellent;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
	}
	
	public virtual void PostGood()
	{
		scoreZone = Enums.ScoreZone.Good;
		lanceFlareComponent.color = lanceFlareColorDict[scoreZone];
	}

	/// <summary>
	/// When RemoveNote returns true, the score multiplier is reset.
	/// </summary>
	public virtual void ExitKey()
	{
		if (!inUse)
			return;
		
		lanceFlareComponent.brightness = 0;
		GameGUI.Instance.ResetAllPerfect();
		
		if (pianoInstance.keys[path].RemoveNote(this))
			scoreEmitterInstance.ResetMultiplier();
	}
}
