/*
 * Runs a song. On wake it fills the note pools by cloning single templates. On start it picks an
 * event clip by difficulty and, one second later, plays it together with an optional scene clip.
 * Each release first queues a path with ChangeReleaseNotePath; a Release*Note method then takes
 * the oldest queued path, chooses the black or white pool from its parity, starts the first free
 * note and removes the path. The class also plays and stops the music, shows statistics at the
 * end, forwards pause to the GUI, and exposes itself as a lazily found singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent (typeof (Animation))]
public class NoteEmitter : MonoBehaviour
{
	public float noteBezierTime = 2;
	public float noteEventTime = 1;
	
	public float musicStartDelay;
	
	public AudioSource musicAudioSource;

	public float releaseNoteDelay;
	
	public NotePath[] notePaths;
	public NormalNote[] normalWhiteNotes;
	public NormalNote[] normalBlackNotes;
	public LongNote[] longWhiteNotes;
	public LongNote[] longBlackNotes;
	public SlideNote[] slideWhiteNote;
	public SlideNote[] slideBlackNote;
	public ComboNote[] comboWhiteNotes;
	public ComboNote[] comboBlackNotes;
	public DoubleNote[] doubleWhiteNotes;
	public BonusNote[] bonusNotes;
	
	public BaseFigure figure1;
	public BaseFigure figure2;
	
	public Special[] specialBackgroungs;
	
	public int normalWhiteNotesCount = 20;
	public int normalBlackNotesCount = 15;
	public int longWhiteNotesCount = 10;
	public int longBlackNotesCount = 10;
	public int slideWhiteNoteCount = 5;
	public int slideBlackNoteCount = 5;
	public int comboWhiteNotesCount = 5;
	public int comboBlackNotesCount = 5;
	public int doubleWhiteNotesCount = 5;
	public int bonusNotesCount = 5;

  /// <summary>
  /// Each of these arrays has four entries. Start restores the default maxScoreValue if the array
  /// is null or not of length 4.
  /// </summary>
  public int[] maxScoreValue = new int[] { 96828, 96828, 110262, 110262 };
  public int[] maxComboAmount = new int[] { 21, 21, 24, 24 };
  public int[] noteAmount = new int[] { 215, 215, 246, 246 };
  public int[] normalNoteAmount = new int[] { 100, 100, 100, 100 };
  public int[] longNoteAmount = new int[] { 100, 100, 100, 100 };
  public int[] slideNoteAmount = new int[] { 100, 100, 100, 100 };
  public int[] comboNoteAmount = new int[] { 100, 100, 100, 100 };
  public int[] doubleNoteAmount = new int[] { 100, 100, 100, 100 };
  public int[] bonusNoteAmount = new int[] { 10, 10, 10, 10 };
  

	/// <summary>
	/// Queue of paths waiting for a note, oldest first. Each Release*Note call reads and removes
	/// index 0.
	/// </summary>
	private List<int> releaseNotePathList = new List<int>();
	
	/// <summary>
	/// When this is true, notes simulate key presses on their own.
	/// </summary>
	public bool enableBot = true;
	
	public static GameGUI gameUIInstance;

  public Animation sceneAnimation;

  private Difficulty difficulty;
  private string animationName;

	// Singleton Initialization
	private static NoteEmitter instance = null;
	/// <summary>
	/// On first access, finds the scene instance and initializes it. If no instance exists, returns
	/// null and searches again on the next access.
	/// </summary>
	public static NoteEmitter Instance
	{
		get
		{
			// Lazy initialization
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(NoteEmitter)) as NoteEmitter;
				
				if (instance != null)
					instance.Initialize();
			}
			
			return instance;
		}
	}
  /// <summary>
  /// Sets the static instance to this object once, and later calls return early.
  /// </summary>
  public void Initialize()
  {
    if (initialized)
    {
      return;
    }
    instance = this;
    if (instance != null)
    {
      initialized = true;
    }
  }
	bool initialized;
	
	/// <summary>
	/// The pools are built in Awake so that they exist before the Start methods run.
	/// </summary>
	void Awake()
	{
		CloneNotes();
	}
	
	/// <summary>
	/// A pool holding exactly one entry is treated as a template and expanded. A pool set up with
	/// several entries is kept as it is.
	/// </summary>
	void CloneNotes()
	{
		if (normalWhiteNotes.Length == 1)
			CloneNotesType(normalWhiteNotes[0], out normalWhiteNotes, normalWhiteNotesCount);
		if (normalBlackNotes.Length == 1)
			CloneNotesType(normalBlackNotes[0], out normalBlackNotes, normalBlackNotesCount);
		if (longWhiteNotes.Length == 1)
			CloneNotesType(longWhiteNotes[0], out longWhiteNotes, longWhiteNotesCount);
		if (longBlackNotes.Length == 1)
			CloneNotesType(longBlackNotes[0], out longBlackNotes, longBlackNotesCount);
		if (slideWhiteNote.Length == 1)
			CloneNotesType(slideWhiteNote[0], out slideWhiteNote, slideWhiteNoteCount);
		if (slideBlackNote.Length == 1)
			CloneNotesType(slideBlackNote[0], out slideBlackNote, slideBlackNoteCount);
		if (bonusNotes.Length == 1)
			CloneNotesType(bonusNotes[0], out bonusNotes, bonusNotesCount);
		if (comboWhiteNotes.Length == 1)
			CloneNotesType(comboWhiteNotes[0], out comboWhiteNotes, comboWhiteNotesCount);
		if (comboBlackNotes.Length == 1)
			CloneNotesType(comboBlackNotes[0], out comboBlackNotes, comboBlackNotesCount);
		if (doubleWhiteNotes.Length == 1)
			CloneNotesType(doubleWhiteNotes[0], out doubleWhiteNotes, doubleWhiteNotesCount);
	}
	
	/// <summary>
	/// Builds a pool of count + 1 notes: the source plus count copies, each with the same parent
	/// and the same name. A count of 20 gives 21 notes.
	/// </summary>
	void CloneNotesType<T>(T source, out T[] arr, int count) where T : Note
	{
		List<T> noteList = new List<T>();
		noteList.Add(source);
		for (int i = 0; i < count; i++)
		{
			T note = (Instantiate(source.gameObject, source.transform.position, source.transform.rotation) as GameObject).GetComponent<T>();
			note.transform.parent = source.transform.parent;
			note.gameObject.name = source.gameObject.name;
			noteList.Add(note);
		}
		arr = noteList.ToArray();
	}
	
	void Start()
	{
    if (maxScoreValue == null || maxScoreValue.Length != 4)
		  maxScoreValue = new int[] { 96828, 96828, 110262, 110262 };
    Initialize();
		FillPianoStaticFields();
		SetOnePlayerGame();
	}
  
  /// <summary>
  /// Easy and Normal share one event clip, and Hard and Chopin share the other. Any other value
  /// leaves animationName unset. StartGame is invoked by name one second later.
  /// </summary>
  void SetOnePlayerGame()
  {
    switch (ProgressManager.Instance.Difficulty)
    {
      case Difficulty.Easy:
      {
        animationName = "NormalMusicEvents";
        break;
      }
      case Difficulty.Normal:
      {
        animationName = "NormalMusicEvents";
        break;
      }
      case Difficulty.Hard:
      {
        animationName = "HardMusicEvents";
        break;
      }
      case Difficulty.Chopin:
      {
        animationName = "HardMusicEvents";
        break;
      }
    }
    Invoke("StartGame", 1);
  }

  void StartGame()
  {
    // animation is the Animation component that the RequireComponent attribute guarantees on this
    // object.
    animation.Play(animationName);
    if (sceneAnimation != null)
    {
      sceneAnimation.Play();
    }
  }

  void FillPianoStaticFields()
  {
    // Piano reaches the emitter through this static field, and going through Instance also
    // initializes the singleton.
    Piano.noteEmitterInstance = NoteEmitter.Instance;
  }
	
	/// <summary>
	/// This has to come before each Release*Note call, which reads the queued path. It also counts
	/// the released note in the GUI.
	/// </summary>
	public void ChangeReleaseNotePath(int path)
	{
		releaseNotePathList.Add(path);
		gameUIInstance.IncreaseReleasedNoteAmount();
	}
	
	/// <summary>
	/// Even paths get black notes and odd paths white ones: path 4 gives Black and path 3 gives
	/// White.
	/// </summary>
	public Enums.NoteColor GetReleaseNoteColor(int path)
	{
		return path % 2 == 0 ? Enums.NoteColor.Black : Enums.NoteColor.White;
	}
	
	/// <summary>
	/// Reads the oldest queued path, starts the first free note in that colour's pool, and then
	/// removes the path. If every note in the pool is busy, no note appears but the path is still
	/// removed. An empty queue makes the index access throw.
	/// </summary>
	public void ReleaseNormalNote()
	{
		switch (GetReleaseNoteColor(releaseNotePathList[0]))
		{
		case Enums.NoteColor.Black:
		{
			for (int i = 0; i < normalBlackNotes.Length; i++)
			{
				if (!normalBlackNotes[i].InUse)
				{
					normalBlackNotes[i].Use(releaseNotePathList[0]);
					break;
				}
			}
			break;
		}
		case Enums.NoteColor.White:
		{
			for (int i = 0; i < normalWhiteNotes.Length; i++)
			{
				if (!normalWhiteNotes[i].InUse)
				{
					normalWhiteNotes[i].Use(releaseNotePathList[0]);
					break;
				}
			}
			break;
		}
		}
		releaseNotePathList.RemoveAt(0);
	}
	
	/// <summary>
	/// The length is divided by 1000 before LongNote uses it as seconds of trail, so 1500 gives
	/// 1.5.
	/// </summary>
	public void ReleaseLongNote(float lenght)
	{
		switch (GetReleaseNoteColor(releaseNotePathList[0]))
		{
		case Enums.NoteColor.Black:
		{
			for (int i = 0; i < longBlackNotes.Length; i++)
			{
				if (!longBlackNotes[i].InUse)
				{
					longBlackNotes[i].Use(releaseNotePathList[0], lenght / 1000);
					break;
				}
			}
			break;
		}
		case Enums.NoteColor.White:
		{
			for (int i = 0; i < longWhiteNotes.Length; i++)
			{
				if (!longWhiteNotes[i].InUse)
				{
					longWhiteNotes[i].Use(releaseNotePathList[0], lenght / 1000);
					break;
				}
			}
			break;
		}
		}
		releaseNotePathList.RemoveAt(0);
	}
	
	/// <summary>
	/// side is cast directly to the slide direction enum with no range check.
	/// </summary>
	public void ReleaseSlideNote(int side)
	{
		switch (GetReleaseNoteColor(releaseNotePathList[0]))
		{
		case Enums.NoteColor.Black:
		{
			for (int i = 0; i < slideBlackNote.Length; i++)
			{
				if (!slideBlackNote[i].InUse)
				{
					slideBlackNote[i].Use(releaseNotePathList[0], (Enums.NoteSlideDirection)side);
					break;
				}
			}
			break;
		}
		case Enums.NoteColor.White:
		{
			for (int i = 0; i < slideWhiteNote.Length; i++)
			{
				if (!slideWhiteNote[i].InUse)
				{
					slideWhiteNote[i].Use(releaseNotePathList[0], (Enums.NoteSlideDirection)side);
					break;
				}
			}
			break;
		}
		}
		releaseNotePathList.RemoveAt(0);
	}
	
	public void ReleaseComboNote(float lenght)
	{
		switch (GetReleaseNoteColor(releaseNotePathList[0]))
		{
		case Enums.NoteColor.Black:
		{
			for (int i = 0; i < comboBlackNotes.Length; i++)
			{
				if (!comboBlackNotes[i].InUse)
				{
					comboBlackNotes[i].Use(releaseNotePathList[0], lenght / 1000);
					break;
				}
			}
			break;
		}
		case Enums.NoteColor.White:
		{
			for (int i = 0; i < comboWhiteNotes.Length; i++)
			{
				if (!comboWhiteNotes[i].InUse)
				{
					comboWhiteNotes[i].Use(releaseNotePathList[0], lenght / 1000);
					break;
				}
			}
			break;
		}
		}
		releaseNotePathList.RemoveAt(0);
	}
	
	/// <summary>
	/// Only white double notes are pooled, so a black path is moved to a neighbouring white one. It
	/// moves down by one, or up to 1 when it is 0, so path 4 becomes 3.
	/// </summary>
	public void ReleaseDoubleNote()
	{
		switch (GetReleaseNoteColor(releaseNotePathList[0]))
		{
		case Enums.NoteColor.Black:
		{
			Debug.LogWarning("DOH! Black double notes NEVER EVER happen to exist!!");
			if (releaseNotePathList[0] > 0)
				releaseNotePathList[0]--;
			else
				releaseNotePathList[0]++;
			for (int i = 0; i < doubleWhiteNotes.Length; i++)
			{
				if (!doubleWhiteNotes[i].InUse)
				{
					doubleWhiteNotes[i].Use(releaseNotePathList[0]);
					break;
				}
			}
			break;
		}
		case Enums.NoteColor.White:
		{
			for (int i = 0; i < doubleWhiteNotes.Length; i++)
			{
				if (!doubleWhiteNotes[i].InUse)
				{
					doubleWhiteNotes[i].Use(releaseNotePathList[0]);
					break;
				}
			}
			break;
		}
		}
		releaseNotePathList.RemoveAt(0);
	}
	
	public void ReleaseSpecialAttack()
	{
		NoteEmitter.gameUIInstance.GenerateEvent(-1);
	}

	/// <summary>
	/// Places the first free bonus note at the given local position with its score. When all bonus
	/// notes are busy, no bonus appears.
	/// </summary>
	public void ReleaseBonusNote(Vector3 lPosition, int score)
	{
		for (int i = 0; i < bonusNotes.Length; i++)
		{
			if (!bonusNotes[i].InUse)
			{
				bonusNotes[i].Use(lPosition, score);
				break;
			}
		}
		
	}
	
	public void StartMusic()
	{
    musicAudioSource.Play();
	}
	
	public void EventStub()
	{

	}
	
	/// <summary>
	/// Stops the music only if it is still playing, then shows the statistics screen.
	/// </summary>
	public void EndOfMusic()
	{
		Debug.LogWarning("END OF MUSIC");
    if (musicAudioSource.isPlaying)
      musicAudioSource.Stop();
    gameUIInstance.ShowStatistics();
	}
	
	/// <summary>
	/// pathNr indexes notePaths directly, with no bounds check.
	/// </summary>
	public void PlayPathShakeAnimation(int pathNr, bool loop)
	{
		notePaths[pathNr].PlayShakeAnimation(loop);
	}
	
	public void StopPathShakeAnimation(int pathNr)
	{
		notePaths[pathNr].StopShakeAnimation();
	}
	
	
    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
    }

    /// <summary>
    /// Unity calls this when the app is paused or resumed. On pause, the GUI is asked to pause the
    /// game if a GUI instance is set.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (GameGUI.PauseDebug)
            Debug.Log("OnPause: " + pause);
        if (pause)
            PauseGame();
        else
            ResumeGame();
    }

    void PauseGame()
    {
        if (GameGUI.PauseDebug)
            Debug.Log("Entering pause");
        if (gameUIInstance != null)
        {
            if (GameGUI.PauseDebug)
                Debug.Log("Calling gameUIInstance");
            gameUIInstance.PauseGame(true);
        }
        else
            return;
    }
    void ResumeGame()
    {
        if (gameUIInstance != null)
        {
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Acts only while the GUI is in game state. It stops the music and the event clip, stores the
    /// advantage value in the GUI, and then runs the normal end-of-music path.
    /// </summary>
    public void CheatFinish(float adventage)
    {
    if (GameGUI.Instance.gameState == GameState.Game)
    {
      Debug.Log("FINISHED " + adventage);
      if (musicAudioSource.isPlaying)
        musicAudioSource.Stop();
      musicAudioSource.Stop();
      animation.Stop();
      GameGUI.Instance.advantagePercent = adventage;
      EndOfMusic();
    }
  }
}
