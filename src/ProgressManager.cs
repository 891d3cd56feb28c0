/*
 * Keeps one persistent game-state object that tracks the current level, stage, game mode and
 * difficulty, stores per-level results and option flags, and serializes them to and from a
 * versioned binary buffer. Persisted setters mark the state dirty, and when a fade to black ends
 * with dirty state, the fade coroutine queues a save on a thread-pool worker and waits for it
 * before calling the fade's finish handler. Scene changes run through LoadNextStage or
 * LoadNextStageAsync, which fade out first and then start an asynchronous load, with the scene
 * name built from level and stage by GetSceneName. Only one save or read operation is tracked at a
 * time, and new requests are refused until it is cleared. The object also pillarboxes cameras,
 * auto-hides the mouse, and exposes cheat keys and a debug GUI when started with a developer
 * command-line switch.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Threading;
using System.Globalization;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;
using System.Security.AccessControl;

/// <summary>
/// Only one instance survives: Awake destroys the game object of any later copy, and the first one
/// is kept across scene loads.
/// </summary>
public class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Sizes levelsData in ClearLevelResults; a loaded save replaces the array with whatever length
    /// the buffer declares.
    /// </summary>
    public const int LEVEL_COUNT = 10;
    /// <summary>
    /// Older buffer layout that has no key-code list; LoadPrefsBuffer still imports it.
    /// </summary>
    public const int SAVEGAME_VERSION_2 = 2;
    /// <summary>
    /// Written as the first int of every buffer produced by GetPrefsSaveBuffer; LoadPrefsBuffer
    /// accepts only this value and SAVEGAME_VERSION_2.
    /// </summary>
    public const int SAVEGAME_VERSION = 3;
    
    /// <summary>
    /// Fade durations in seconds. FAST_FADE also caps the real-time frame delta in Update and sets
    /// the shortest time the saving indicator stays up.
    /// </summary>
    public const float FAST_FADE = 0.3f;
    public const float MEDIUM_FADE = 0.5f;
    public const float SLOW_FADE = 1.0f;
    /// <summary>
    /// Screens wider than this ratio get narrowed camera viewports in SetupCameras.
    /// </summary>
    public const float ASPECT_MAX = 16.0f / 9.0f;
    public delegate void OnFinishHandler();

    private static ProgressManager instance = null;

    protected Level currentLevel = Level.Menu;
    protected LevelStage currentStage;
    protected Difficulty difficulty = Difficulty.Easy;
    protected GameMode currentGameMode = GameMode.SingleChapter;
    protected Level lastRunningStage = Level.Menu;
    protected LevelData[] levelsData;
    protected SaveGameFlags flags;

    /// <summary>
    /// Set when any persisted value changes; cleared after a load and when a save is queued by
    /// WritePrefs.
    /// </summary>
    protected bool _isDirty = false;
    public Ease fadeIn = Ease.EaseInQuad;
    public Ease fadeOut = Ease.EaseOutQuad;
    public bool fadeSound = true;   
    private NoteEmitter noteEmitter = null;

    /// <summary>
    /// The save or read operation in flight; while non-null, CommitPrefs and ReadPrefs refuse new
    /// requests and return null.
    /// </summary>
    private SaveGameData _currentData = null;
    protected int languageID = 0;

    public GameObject fadeObject;
    public Renderer fadeRenderer;
    [HideInInspector]
    public bool inProgress = false;
    private Material fadeMaterial;
    /// <summary>
    /// Callback of the running fade, invoked once when FadeUpdate ends.
    /// </summary>
    private OnFinishHandler Finished = null;
    /// <summary>
    /// Recomputed by FadeUpdate from the fade direction; when true the fade object is deactivated
    /// after the fade.
    /// </summary>
    private bool shouldDisableGameObject = false;
    protected bool isFadeIn = false;
    public GameObject loading;
    public GameObject saving;
    public Renderer loadingRenderer;
    public Renderer savingRenderer;
    protected Material loadingMaterial;
    protected Material savingMaterial;
    private float loadingAlpha = 0.0f;
    public AudioClip[] animSfx;
    public AudioClip sfxMusicality;
    public AudioClip sfxYouLose;
    public Camera cleanCamera;
    /// <summary>
    /// Frame delta in real seconds, independent of Time.timeScale and clamped to 0..FAST_FADE.
    /// </summary>
    public static float deltaTime;
    private static readonly Color transparentColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Time.time after which Update hides the cursor unless the mouse moves or a button is held.
    /// </summary>
    private float nextMouseHide;
    /// <summary>
    /// Seconds of mouse inactivity before hiding; Update skips hiding unless it is above zero, and
    /// the setter shows the cursor for negative values.
    /// </summary>
    private float autoHideInterval = 3.0f;    
    private Vector3 oldMousePos;
    /// <summary>
    /// Enabled by a command-line switch in CheckDeveloper; gates debug keys, time-scale keys and
    /// the debug GUI.
    /// </summary>
    public static bool cheats = false;
    public static bool ShowBOTGUI = false;
    public static bool UseBIGCursor = false;
    
    /// <summary>
    /// Real time of the previous Update, used to derive deltaTime.
    /// </summary>
    private static float prevTime;
    
    /// <summary>
    /// OnGUI draws everything at 1.5 times size.
    /// </summary>
    private Matrix4x4 guiScale = Matrix4x4.Scale(Vector3.one * 1.5f);
    private bool wasToggleTouch;
    /// <summary>
    /// Toolbar entries 0..3 map to anti-aliasing sample counts 0, 2, 4 and 8 in OnGUIAA.
    /// </summary>
    private GUIContent[] aaGUIContent = new GUIContent[] { new GUIContent("No AA"), new GUIContent("AAx2"), new GUIContent("AAx4"), new GUIContent("AAx8") };
    
    /// <summary>
    /// Text buffers for FloatField; each stays null until first drawn, when it is filled from the
    /// current value.
    /// </summary>
    private string[] advantageUpStr = new string[4];
    private string[] advantageDownStr = new string[4];
    
    /// <summary>
    /// Text buffers for the debug delta fields, filled lazily in OnGUI.
    /// </summary>
    private string maxFrameStr = null;
    private string maxTimeStr = null;

    protected DebugOnScreenKey[] debugKeys;
    /// <summary>
    /// Key codes stored as ints; SetDefaults and the version 2 import fill seven character codes.
    /// </summary>
    private List<int> keyCodes;
    
    /// <summary>
    /// Returns the registered instance, else finds one in the loaded scenes, else instantiates the
    /// prefab from Resources.
    /// </summary>
    public static ProgressManager Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }

            instance = FindObjectOfType(typeof(ProgressManager)) as ProgressManager;
            if (instance == null)
            {
                // Instantiating an active prefab runs its Awake, which already registers the new
                // component as instance and keeps it across loads.
                GameObject container = GameObject.Instantiate(Resources.Load("Prefabs/ProgressManager")) as GameObject;
                container.name = "ProgressManager";
                instance = container.GetComponent<ProgressManager>();               
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// Order matters here: developer switches are read first, Platform is initialized before
    /// LoadPrefs needs its paths, and materials are fetched before the fade and indicators are
    /// reset.
    /// </summary>
    void Awake()
    {
        
        // Seeding prevTime keeps the first Update delta small.
        prevTime = Time.realtimeSinceStartup;
        nextMouseHide = Time.time + AutoHideInterval;
        if (instance != null)
        {
            Debug.LogError("duplicate Progress Manager, destroying");
            // Only the game object is destroyed; the copy skips all setup below, so its materials
            // and debug keys stay unset.
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            CheckDeveloper();
            instance = this;
            DontDestroyOnLoad(this);

            Platform.Initialize();

            // LoadPrefs returns false both when no file exists and when reading or parsing throws,
            // and either case falls back to defaults.
            if (!LoadPrefs())
            {
                SetDefaults();
            }
            // Renderer.material returns a per-renderer material instance, so alpha changes below
            // affect only these renderers.
            loadingMaterial = loadingRenderer.material;
            savingMaterial = savingRenderer.material;
            
            fadeMaterial = fadeRenderer.material;
            fadeObject.SetActive(false);

            // Starting fully transparent makes IsFaded false at startup, so the first
            // LoadNextStage fades out.
            fadeMaterial.color = transparentColor;
            SetSavingMaterial(0.0f);
            SetLoadingIndicatorAlpha(0.0f);
            loading.SetActive(false);
            saving.SetActive(false);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            maxFrameStr = null;
            maxTimeStr = null;
            
            // Each entry binds a function key to a cheat action; they are updated in Update and
            // drawn in OnGUI only when cheats are enabled.
            debugKeys = new DebugOnScreenKey[]
        	{
        		new DebugOnScreenKey(KeyCode.F1, "Frederic Attack", DDB_FredericAttack, 200.0f),
				new DebugOnScreenKey(KeyCode.F2, "Opponent Attack", DDB_OpponentAttack, 200.0f),
				new DebugOnScreenKey(KeyCode.F3, "Win", DDB_Win, 200.0f),
				new DebugOnScreenKey(KeyCode.F4, "Lose", DDB_Lose, 200.0f),
				new DebugOnScreenKey(KeyCode.F5, "Show textures", DDB_ShowTextures, 200.0f),
				new DebugOnScreenKey(KeyCode.F8, "Toggle cursor", DDB_ToggleCursor, 200.0f),
				new DebugOnScreenKey(KeyCode.F9, "Toggle bot", DDB_ToggleBot, 200.0f),
				new DebugOnScreenKey(KeyCode.F10, "Scene tester", DDB_SceneTester, 200.0f)
        	};
            // Runs the scene-load handler by hand so the note emitter lookup and camera viewports
            // are set for the scene already open at startup.
            OnLevelWasLoaded(Application.loadedLevel);

            InitAA();
        }
    }

    private void InitAA()
    {
    }
    public void Initialize()
    {
    }

    /// <summary>
    /// Marks the state dirty only when the stored level actually changes.
    /// </summary>
    public Level LastRunningState
    {
        get
        {
            return lastRunningStage;
        }
        set
        {
            if (lastRunningStage != value)
            {
                isDirty = true;
                lastRunningStage = value;
            }
        }
    }

    protected bool isDirty
    {
        set
        {
            if (DebuggerLog.Progress)
            {
				UnityEngine.Debug.Log("SET DIRTY " + value);
            }
            _isDirty = value;
        }
        get
        {
            return _isDirty;
        }

    }
    
    public bool IsDirty
    {
        get
        {
            return isDirty;
        }
    }
    
    /// <summary>
    /// Assigning the same value leaves the dirty flag as it was; every flag property below routes
    /// through this setter.
    /// </summary>
    public SaveGameFlags Flags
    {
        get
        {
            return flags;
        }
        set
        {
            if (flags != value)
            {
                isDirty = true;
            }
            flags = value;
        }
    }

    /// <summary>
    /// Resets results, flags, navigation and key codes and marks the state dirty so the next fade
    /// to black saves them; languageID is left unchanged.
    /// </summary>
    public void SetDefaults()
    {
        ClearLevelResults();
        flags = SaveGameFlags.NonEnglishSubtitlesVisible;
        currentLevel = Level.Menu;
        currentGameMode = GameMode.SingleChapter;
        lastRunningStage = Level.Menu;
        keyCodes = new List<int>() { (int)'a', (int)'w', (int)'s', (int)'e', (int)'d', (int)'r', (int)'f' };

        difficulty = Difficulty.Easy;        
        isDirty = true;
    }

    /// <summary>
    /// Replaces the results with LEVEL_COUNT fresh entries without setting the dirty flag.
    /// </summary>
    public void ClearLevelResults()
    {
        levelsData = new LevelData[LEVEL_COUNT];
        for (int i = 0; i < levelsData.Length; i++)
        {
            levelsData[i] = new LevelData();
        }
    }

    /// <summary>
    /// Unlike the other persisted setters, this one does not set the dirty flag, so a difficulty
    /// change is written only with a save triggered by other changes.
    /// </summary>
    public Difficulty Difficulty
    {
        get
        {
            return difficulty;
        }
        set
        {
            difficulty = value;
        }
    }

    /// <summary>
    /// Maps difficulty to a scaling factor; any value outside the four cases returns 1.0.
    /// </summary>
    public float GetDifficultyMultiplier (Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Easy:
                return 0.8f;

            case Difficulty.Normal:
                return 1.0f;

            case Difficulty.Hard:
                return 1.2f;

            case Difficulty.Chopin:
                return 1.5f;
        }
        return 1.0f;
    }

    public void SetGameMode(GameMode mode)
    {
        currentGameMode = mode;
    }

    /// <summary>
    /// Only sets the target; nothing loads until LoadNextStage or LoadNextStageAsync.
    /// </summary>
    public void SelectLevel(Level level, LevelStage stage = LevelStage.Intro)
    {
        currentLevel = level;
        currentStage = stage;
    }

    /// <summary>
    /// An outro requested for Poland moves to the intro of the enum value after Poland; every other
    /// request just sets the stage.
    /// </summary>
    public void SetLevelStage (LevelStage levelStage)
    {
        if (DebuggerLog.Progress)
        {
            Debug.Log("SETLEVELSTAGE: " + currentLevel + ":: " + currentStage + ", desired lvl " + levelStage);
        }

        if (currentLevel == Level.Poland && levelStage == LevelStage.Outro)
        {
            currentLevel = currentLevel + 1;
            currentStage = LevelStage.Intro;
        }
        else
        {
            currentStage = levelStage;
        }

        if (DebuggerLog.Progress)
        {
            Debug.Log("SETLEVELSTAGE: " + currentLevel + ":: " + currentStage);
        }

    }

    /// <summary>
    /// Advances the level/stage pair after a cutscene. Traces: GameIntro Intro goes to Globe, then
    /// to Austria Intro; a level's Intro goes to Versus, then Level; Outro before Poland goes to
    /// Globe; Globe goes to the next level's Intro, and at Boss to MenuCredits. Movie mode always
    /// returns to Menu, and stages without a case are left unchanged.
    /// </summary>
    public void SetLevelStageAfterCutscene()
    {
        if (DebuggerLog.Progress)
        {
            Debug.LogWarning("PREV " + currentLevel + " :: " + currentStage);
        }

        if (currentGameMode == GameMode.Movie)
        {
            currentLevel = Level.Menu;
        }
        else if (currentLevel == Level.GameIntro)
        {
            if(currentStage == LevelStage.Intro)
                currentStage = LevelStage.Globe;
            else
                {
                    currentLevel = Level.Austria;
                    currentStage = LevelStage.Intro;
                }

        }
        else if (currentStage == LevelStage.Intro)
        {
            currentStage = LevelStage.Versus;
        }
        else if (currentStage == LevelStage.Versus) currentStage = LevelStage.Level;
        else if (currentStage == LevelStage.Outro && currentLevel < Level.Poland)
        {
            currentStage = LevelStage.Globe;
        }
        else if (currentStage == LevelStage.Globe || currentStage == LevelStage.Outro && currentLevel >= Level.Poland)
        {
            if (currentLevel != Level.Boss)
            {
                currentStage = LevelStage.Intro;
                currentLevel = currentLevel + 1;
            }
            else
            {
                currentLevel = Level.MenuCredits;
            }
        }

        if (DebuggerLog.Progress)
        {
            Debug.LogWarning("NEXT " + currentLevel + " :: " + currentStage);

        }
    }

    /// <summary>
    /// Selecting with Intro and then calling SetLevelStage lets the Poland outro rule apply before
    /// the load starts.
    /// </summary>
    public void LoadNextStageParams(Level level, LevelStage levelStage, GameMode gameMode)
    {
		UnityEngine.Debug.Log(string.Format("LoadNextStageParams, level: {0}, stage {1}, mode {2}",level, levelStage, gameMode), this);
        SelectLevel(level ,LevelStage.Intro);
        SetLevelStage(levelStage);
        SetGameMode(gameMode);
        LoadNextStage();

    }

    /// <summary>
    /// Disables trace input, records the level as last running when it is a playable level outside
    /// movie mode, then fades out and opens the intermediate loader scene.
    /// </summary>
    public void LoadNextStage()
    {
        if (TraceCollider.Instance != null && !TraceCollider.Instance.IsDisabled())
        {
            TraceCollider.Instance.DisableInput();
        }

        if (currentLevel >= 0 && currentLevel <= Level.Boss && currentGameMode != GameMode.Movie)
        {
            LastRunningState = currentLevel;
        }

        // IsFaded is also true while any fade runs, so in that case the load starts at once
        // without waiting for it.
        if (IsFaded)
        {
            onLoadNextStageFaded();
        }
        else
        {
            FadeOut(onLoadNextStageFaded, FAST_FADE);
        }
     
    }

    /// <summary>
    /// Clearing inProgress here lets the next scene start a fade even if this was reached while
    /// another fade was still running.
    /// </summary>
    private void onLoadNextStageFaded()
    {
        if (DebuggerLog.Progress)
        {
            UnityEngine.Debug.Log("LoadLevel SceneLoader");
        }

		ShowLoadingIndicator();
        inProgress = false;
        // Loads the intermediate loader scene; the scene named by GetSceneName is loaded by
        // onLoadNextStageAsyncFaded.
        Application.LoadLevelAsync("SceneLoader");
    }

    /// <summary>
    /// Refreshes the cached note emitter and camera viewports after every scene load.
    /// </summary>
    protected void OnLevelWasLoaded (int level)
    {

        if (DebuggerLog.Progress)
        {
            UnityEngine.Debug.Log("LEVEL LOADED: " + level);
        }
        noteEmitter = NoteEmitter.Instance;
        SetupCameras ();
    }
	
    public void LoadNextStageAsync()
    {
        StartCoroutine(UnloadAsyncCoroutine());
    }

    /// <summary>
    /// Waits briefly, frees unused assets and collects garbage, then fades out if needed and loads
    /// the scene named by GetSceneName.
    /// </summary>
    IEnumerator UnloadAsyncCoroutine()
    {
        if (TraceCollider.Instance != null && !TraceCollider.Instance.IsDisabled())
        {
            TraceCollider.Instance.DisableInput();
        }

        yield return new WaitForSeconds(0.2f);

        // Yielding the returned operation suspends the coroutine until unloading completes.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();

        yield return new WaitForSeconds(0.1f);

        DisplayTexures();

        if (IsFaded)
        {
            onLoadNextStageAsyncFaded();
        }
        else
        {
            FadeOut(onLoadNextStageAsyncFaded, FAST_FADE);
        }
    }

    /// <summary>
    /// Only logs when texture logging is on. Lists textures larger than 128 pixels on both sides
    /// and reports total pixel area in mebipixels; one 2048x2048 texture alone gives 4.0.
    /// </summary>
    private void DisplayTexures()
    {
        if (DebuggerLog.TextureLoader)
        {
            var tex = Resources.FindObjectsOfTypeAll<Texture>();
            Debug.Log("========================================================");
            Debug.Log(Application.loadedLevelName);
            Debug.Log(Instance.GetCurrentLevelString());
            Debug.Log("Total textures " + tex.Length);
            float area = 0.0f;
            foreach (var o in tex)
            {
                area += o.width * o.height;
                if (o.width > 128 && o.height > 128)
                {
                    Debug.Log(o.name, o);
                }
            }
            area /= 1024.0f;
            area /= 1024.0f;
            Debug.Log("Field: " + area);
        }
    }

    private void onLoadNextStageAsyncFaded()
    {
        if (DebuggerLog.Progress)
        {
            Debug.Log("LoadLevelAsync " + GetSceneName());
        }

        ShowLoadingIndicator();
        inProgress = false;
		Application.LoadLevelAsync(GetSceneName());
    }

    public int GetCurrentLevelIndex()
    {
        return (int)currentLevel;
    }

    public Level GetCurrentLevel()
    {
        return currentLevel;
    }

    /// <summary>
    /// Builds the scene name from a level prefix and a stage suffix. Austria with Intro gives
    /// "01_AustriaIntro"; any level with Versus or Globe gives a shared scene; the Level stage has
    /// no case, so Austria with Level gives "01_Austria". Menu levels return fixed names before the
    /// stage is looked at.
    /// </summary>
    public string GetSceneName()
    {
        if (DebuggerLog.Progress)
        {
            Debug.Log(String.Format("Level {0}, Stage {1}", currentLevel, currentStage));
        }


        // A level outside the switch leaves the prefix empty, so only the stage suffix is
        // returned.
        string levelName = string.Empty;
        switch (currentLevel)
        {
            case Level.Menu:
                return "Menu";
            case Level.MenuCredits:
                return "MenuCredits";
            case Level.MenuHelp:
                return "MenuHelp";

            case Level.Austria:
                levelName = "01_Austria";
                break;

            case Level.England:
                levelName = "02_Anglia";
                break;

            case Level.Greece:
                levelName = "03_Grecja";
                break;

            case Level.Argentina:
                levelName = "04_Argentyna";
                break;

            case Level.USA:
                levelName = "05_USA";
                break;

            case Level.Sweden:
                levelName = "06_Szwecja";
                break;

            case Level.Mongolia:
                levelName = "07_Mongolia";
                break;

            case Level.Russia:
                levelName = "08_Rosja";
                break;

            case Level.Poland:
                levelName = "09_Gdynia";
                break;

            case Level.Boss:
                levelName = "10_Final";
                break;

            case Level.GameIntro:
                levelName = "00_";
                break;
        }

        switch (currentStage)
        {
            case LevelStage.Intro:
                levelName += "Intro";
                break;
            case LevelStage.Outro:
                levelName += "Outro";
                break;
            case LevelStage.Versus:
                levelName = "Versus";
                break;
            case LevelStage.Finisher:
                levelName += "Finisher";
                break;
            case LevelStage.Globe:
                levelName = "Globus";
                break;
        }

        return levelName;
    }

    /// <summary>
    /// Layout: version, language, flags, difficulty, last running level, key-code count and codes,
    /// level count and each LevelData. ReadSaveGame must read the same fields in the same order;
    /// current level, stage and mode are not saved.
    /// </summary>
    public byte[] GetPrefsSaveBuffer()
    {
        byte[] bytes = null;
        using (MemoryStream stream = new MemoryStream())
        using (GameBinaryWriter writer = new GameBinaryWriter(stream))
        {
            writer.Write(SAVEGAME_VERSION);
            writer.Write(languageID);
            writer.Write((int)flags);
            writer.Write((int)difficulty);
            writer.Write((int)lastRunningStage);
            writer.Write(keyCodes.Count);
            foreach (int keycode in keyCodes)
            {
                writer.Write(keycode);
            }
            writer.Write(levelsData.Length);
            for (int i = 0; i < levelsData.Length; i++)
            {
                levelsData[i].Write(writer);
            }
            // The bytes are taken after Close; MemoryStream.ToArray still works on a closed
            // stream.
            writer.Close();
            bytes = stream.ToArray();
        }
        return bytes;
    }
    
    /// <summary>
    /// Turns any exception into false; fields assigned before the failure keep their new values.
    /// </summary>
    public bool TryLoadPrefsBuffer(byte[] data)
    {
		bool success = false;
        try
        {
            LoadPrefsBuffer(data);
            success = true;
        }
        catch (Exception e)
        {
			if (DebuggerLog.Loading)
			{
				UnityEngine.Debug.LogException(e);
			}   success = false;
        }
        return success;
    }
    
    /// <summary>
    /// Reads the version first; a version 2 import sets the dirty flag so the next save rewrites it
    /// in the current layout, and an unknown version throws after the dirty flag has already been
    /// cleared.
    /// </summary>
    public void LoadPrefsBuffer(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        using (GameBinaryReader reader = new GameBinaryReader(stream))
        {
            int version = reader.ReadInt32();            
            isDirty = false;
            switch(version)
            {
                case SAVEGAME_VERSION:
                    ReadSaveGame(reader);                    
                    break;
                case SAVEGAME_VERSION_2:
                    ImportSaveGamerVersion_2(reader);
                    isDirty = true;
                    break;
                default:
                    throw new UnityException(string.Format("Invalid SaveGame version {0}, expected {1}", version, SAVEGAME_VERSION));                        
            }
           
        }
    }

    /// <summary>
    /// Same layout as version 3 without the key-code list, so default key codes are filled in.
    /// </summary>
    private void ImportSaveGamerVersion_2(GameBinaryReader reader)
    {
        languageID = reader.ReadInt32();
        flags = (SaveGameFlags)reader.ReadInt32();
        difficulty = (Difficulty)reader.ReadInt32();
        lastRunningStage = (Level)reader.ReadInt32();
        int length = reader.ReadInt32();
        levelsData = new LevelData[length];
        for (int i = 0; i < levelsData.Length; i++)
        {
            levelsData[i] = new LevelData(reader);
        }
        keyCodes = new List<int>() { (int)'a', (int)'w', (int)'s', (int)'e', (int)'d', (int)'r', (int)'f' };
    }

    /// <summary>
    /// Each list is preceded by its count; the levels array takes the length read from the buffer,
    /// not LEVEL_COUNT.
    /// </summary>
    private void ReadSaveGame(GameBinaryReader reader)
    {
        languageID = reader.ReadInt32();
        flags = (SaveGameFlags)reader.ReadInt32();
        difficulty = (Difficulty)reader.ReadInt32();
        lastRunningStage = (Level)reader.ReadInt32();
        int arrayCount = reader.ReadInt32();
        keyCodes = new List<int>();
        for (int i = 0; i < arrayCount; i++)
        {
            keyCodes.Add(reader.ReadInt32());
        }
        arrayCount = reader.ReadInt32();
        levelsData = new LevelData[arrayCount];
        for (int i = 0; i < levelsData.Length; i++)
        {
            levelsData[i] = new LevelData(reader);
        }    
    }

    /// <summary>
    /// Serializes the state on the calling thread, then hands the buffer to a thread-pool worker.
    /// Returns null when another operation is pending or setup throws. In this class the field is
    /// reset only by FadeUpdate after a save and by the catch blocks.
    /// </summary>
    public SaveGameData CommitPrefs()
    {
        try
        {
            if (_currentData != null)
            {
				if (DebuggerLog.Loading)
				{
					UnityEngine.Debug.LogWarning("WritePrefs: SaveGame operation in progress, request cancelled");
				}
                return null;
            }
           
            if (DebuggerLog.Loading)
            {
                UnityEngine.Debug.Log("Save game started: " + Time.time);
            }
            _currentData = new SaveGameData(Platform.Current.GetPrefsPath(false), GetPrefsSaveBuffer());
            // The buffer already holds a snapshot, so the worker does not touch this object's
            // fields.
            ThreadPool.QueueUserWorkItem(SaveGameData.ExecuteSaveGame, _currentData);
        }
        catch (Exception e)
        {
			Debug.LogException(e);
            _currentData = null;
        }
        return _currentData;
    }

    /// <summary>
    /// Uses the same guard as CommitPrefs; the operation is created with only the path and handed
    /// to the same worker entry point.
    /// </summary>
    public SaveGameData ReadPrefs()
    {
        try
        {
            if (_currentData != null)
            {
				if (DebuggerLog.Loading)
				{
					UnityEngine.Debug.LogWarning("ReadPrefs: SaveGame operation in progress, request cancelled");
				}
                return null;
            }
            if (DebuggerLog.Loading)
            {
                UnityEngine.Debug.Log("Save game started: " + Time.time);
            }
            _currentData = new SaveGameData(Platform.Current.GetPrefsPath(false));
            ThreadPool.QueueUserWorkItem(SaveGameData.ExecuteSaveGame, _currentData);
        }
        catch (Exception e)
        {
			Debug.LogException(e);
            _currentData = null;
        }
        return _currentData;
    }
    public SaveGameData CurrentSaveGameOperation
    {
        get
        {
            return _currentData;
        }
    }

    /// <summary>
    /// Reads synchronously on the calling thread; a missing file returns false without an
    /// exception.
    /// </summary>
    public bool LoadPrefs()
    {
        if(DebuggerLog.Loading)
        {
            Debug.Log("Loading prefs");
        }
        bool readed = false;
        try
        {
            SaveGameData saveGameData = new SaveGameData(Platform.Current.GetPrefsPath(false));

            ReadBuffer(saveGameData);

            if (saveGameData.status == IOErrorCode.SUCCESS)
            {
                LoadPrefsBuffer(saveGameData.data);
                readed = true;
            }
        }
        catch (Exception e)
        {
			Debug.LogException(e);
            readed = false;
        }
        return readed;
    }

    /// <summary>
    /// Converts any exception from ReadBuffer into an ERROR_READ status and false.
    /// </summary>
    public static bool TryReadBuffer(SaveGameData saveGameData)
    {
        bool read = false;
        try
        {
            ReadBuffer(saveGameData);
            read = true;
        }
        catch (Exception e)
        {
			if (DebuggerLog.Loading)
			{
				Debug.LogException(e);
			}
            saveGameData.status = IOErrorCode.ERROR_READ;
            read = false;
        }
        return read;
    }

    /// <summary>
    /// A missing file sets DONT_EXISTS and returns without throwing; a failed read throws; SUCCESS
    /// is set only after data is filled.
    /// </summary>
    public static void ReadBuffer(SaveGameData saveGameData)
    {
        string path = saveGameData.saveGamePath;
        if (!Platform.Current.IsFileExists(path))
        {
            saveGameData.status = IOErrorCode.DONT_EXISTS;
            return;
        }
        if (!Platform.Current.ReadFile(path, out saveGameData.data))
        {
            throw new UnityException("Platform.ReadFile error");
        }
        saveGameData.status = IOErrorCode.SUCCESS;
    }

    /// <summary>
    /// The dirty flag is cleared as soon as the save is queued, before the worker writes the file.
    /// </summary>
    public SaveGameData WritePrefs()
    {
        SaveGameData saveGameData = CommitPrefs();
        if (saveGameData != null)
            isDirty = false;
        return saveGameData;
    }

    /// <summary>
    /// Converts any exception from WriteBuffer into an ERROR_WRITE status and false.
    /// </summary>
    public static bool TryWriteBuffer(SaveGameData saveGameData)
    {
        bool written = false;
        try
        {
            WriteBuffer(saveGameData);
            written = true;
        }
        catch (Exception e)
        {
			if (DebuggerLog.Loading)
			{
				Debug.LogException(e);
			}
			UnityEngine.Debug.Log("WRITEEE");
			saveGameData.status = IOErrorCode.ERROR_WRITE;
            written = false;
        }
        return written;
    }

    public static void WriteBuffer(SaveGameData saveGameData)
    {
        string path = saveGameData.saveGamePath;

        if (DebuggerLog.Loading)
        {
			Debug.Log("PATH " + path);
        }
        if (!Platform.Current.WriteFile(saveGameData.saveGamePath, saveGameData.data))
        {
			throw new UnityException("Platform.WriteBuffer error");
        }
        if (DebuggerLog.Loading)
        {
            Debug.Log(String.Format("Written: \"{0}\", length {1}", path, saveGameData.data.Length));
        }
    }
	
	/// <summary>
	/// Queues a save without clearing the dirty flag and discards the returned operation.
	/// </summary>
	private void StartSaveGame()
	{
		CommitPrefs();
	}
    
    /// <summary>
    /// A level counts as unlocked if it is unlocked at any of the four difficulties.
    /// </summary>
    public bool IsSceneEnabled(Level level)
    {
        return IsSceneEnabled(level, Difficulty.Easy) ||
            IsSceneEnabled(level, Difficulty.Normal) ||
            IsSceneEnabled(level, Difficulty.Hard) ||
            IsSceneEnabled(level, Difficulty.Chopin);
    }

    /// <summary>
    /// Austria is always open; any other level opens when the entry one index lower is completed at
    /// this difficulty or a better one.
    /// </summary>
    public bool IsSceneEnabled (Level scene, Difficulty difficulty)
    {
        if (scene == Level.Austria)
        {
            return true;
        }

        return levelsData [(int) scene - 1].IsCompletedThisOrBetter (difficulty); 
    }

    /// <summary>
    /// An intro becomes watchable once the previous level is completed at any difficulty, other
    /// stages once this level is; levels outside the array log an error and return false.
    /// </summary>
    public bool GetMovieAvailability(Level level, LevelStage stage)
    {
        if (level < Level.Austria || level >= (Level) levelsData.Length)
        {
            Debug.LogError("OUT OF BOUNDS " + level);
            return false;
        }

        if (stage == LevelStage.Intro)
        {
            if (level == Level.Austria)
            {
                return true;
            }
            return levelsData[(int) level - 1].IsAnyCompleted();
        }
        return levelsData[(int) level].IsAnyCompleted();
    }
    
    /// <summary>
    /// Out-of-range levels are ignored. The dirty flag is set only when SetScore reports a change,
    /// but the achievement, leaderboard score and campaign score are reported on every call, using
    /// the level's numeric value as their IDs.
    /// </summary>
    public void SetLevelResults (Difficulty difficulty, Level level, bool finished, int score, int starsCount)
    {
        if (level < Level.Austria || level >= (Level) levelsData.Length)
        {
			UnityEngine.Debug.LogWarning(string.Format("Trying to setresults for level \"{0}\"", level), this);
            return;
        }

        if (levelsData[(int)level].SetScore(difficulty, finished, score, starsCount))
        {
            isDirty = true;
        }

        // PLATFORM
        if (finished)
        {
            Platform.Current.SetAchievement((AchievementID)level, 100.0f);
        }

        Platform.Current.ReportScore((LeaderboardID)level, score);
        
        ReportCampaignScore(difficulty);
    }
    
    /// <summary>
    /// Once Boss is finished at this difficulty, reports the sum of this difficulty's scores for
    /// every level from Austria through Boss.
    /// </summary>
    private void ReportCampaignScore (Difficulty diff)
    {
        if (IsLevelFinished(Level.Boss, diff))
        {
            int score = 0;
            for (Level index = Level.Austria; index <= Level.Boss; index ++)
            {
                score += GetLevelResults(diff, index).score;
            }
            Platform.Current.ReportScore (LeaderboardID.campaign, score);
        }
    }
    
    /// <summary>
    /// Resets the given difficulty and every lower-numbered one; passing Normal clears
    /// results[(int)Normal] down to results[0] for all levels. The dirty flag is not set.
    /// </summary>
    private void ClearProgress (Difficulty difficulty)
    {
        for (int level = 0; level < levelsData.Length; level++)
        {
            for (int diff = (int) difficulty; diff >= 0; diff--)
            {
                levelsData [level].results [diff].finished = false;
                levelsData [level].results [diff].score = 0;
                levelsData[level].results[diff].starsCount = 0;
            }
        }
    }
    /// <summary>
    /// Indexes directly with no bounds check.
    /// </summary>
    public LevelResults GetLevelResults (Difficulty difficulty, Level level)
    {

        return levelsData [(int) level].results [(int) difficulty];
    }

    public int GetLevelStarsCount(Difficulty difficulty, Level level)
    {
        return levelsData[(int)level].results[(int)difficulty].starsCount;
    }

    /// <summary>
    /// Always uses the current difficulty.
    /// </summary>
    public int GetCurrentHighscore (Level level)
    {
        return GetLevelResults (Instance.difficulty, level).score;
    }

    public int GetLevelBestResult (int levelNumber)
    {
        LevelResults bestResult = levelsData [levelNumber].GetBestResult();
        return bestResult.score;
    }

    /// <summary>
    /// Returns the index of the first level not completed at this difficulty, or the array length
    /// when all are; with the first three completed it returns 3.
    /// </summary>
    public int GetFinishedLevel (Difficulty difficulty)
    {
        for (int i = 0; i < levelsData.Length; i++)
        {
            if (!levelsData [i].IsCompleted (difficulty))
            {
                return i;   
            }
        }
        return levelsData.Length;
    }
    
    /// <summary>
    /// Same scan, counting a level done if completed at any difficulty.
    /// </summary>
    public int GetFinishedLevel ()
    {
        for (int i = 0; i < levelsData.Length; i++)
        {
            if (!levelsData[i].IsAnyCompleted ())
            {
                return i;   
            }
        }
        return levelsData.Length;
    }
    
    public bool IsLevelFinished (Level level)
    {
        return levelsData[(int)level].IsAnyCompleted();
    }
    
    public bool IsLevelFinished (Level level, Difficulty difficulty)
    {
        return levelsData[(int)level].IsCompleted(difficulty);
    }
    
    
    public bool LanguageForced
    {
        get
        {
            return (flags & SaveGameFlags.LanguageForced) == SaveGameFlags.LanguageForced;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.LanguageForced, value);
        }
    }
    
    /// <summary>
    /// Goes through the Flags setter, so the dirty flag is set only when a bit actually changes.
    /// </summary>
    private void SetSaveGameFlagEnabled(SaveGameFlags setflags, bool state)
    {
        if (state)
        {
            Flags |= setflags;
        }
        else
        {
            Flags &= ~setflags;
        }
    }
    
    public bool AnyCutsceneWatched
    {
        get
        {
            return (flags & SaveGameFlags.AnyCutsceneWatched) == SaveGameFlags.AnyCutsceneWatched;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.AnyCutsceneWatched, value);
        }
    }
    
    public bool AnyCutsceneWatchedEver
    {
        get
        {
            return (flags & SaveGameFlags.AnyCutsceneWatchedEver) == SaveGameFlags.AnyCutsceneWatchedEver;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.AnyCutsceneWatchedEver, value);
        }
    }
    
    public bool AnyAttackUsed
    {
        get
        {
            return (flags & SaveGameFlags.AnyAttackUsed) == SaveGameFlags.AnyAttackUsed;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.AnyAttackUsed, value);
        }
    }
    
    public bool AnyAttackUsedEver
    {
        get
        {
            return (flags & SaveGameFlags.AnyAttackUsedEver) == SaveGameFlags.AnyAttackUsedEver;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.AnyAttackUsedEver, value);
        }
    }
    
    
    public bool NonEnglishSubtitlesVisible
    {
        get
        {
            return (flags & SaveGameFlags.NonEnglishSubtitlesVisible) == SaveGameFlags.NonEnglishSubtitlesVisible;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.NonEnglishSubtitlesVisible, value);
        }
    }
    
    public bool EnglishSubtitlesVisible
    {
        get
        {
            return (flags & SaveGameFlags.EnglishSubtitlesVisible) == SaveGameFlags.EnglishSubtitlesVisible;
        }
        set
        {
            SetSaveGameFlagEnabled(SaveGameFlags.EnglishSubtitlesVisible, value);
        }
    }
    
    /// <summary>
    /// English and other languages keep separate subtitle flags chosen by languageID; SetDefaults
    /// turns on only the non-English one.
    /// </summary>
    public bool SubtitlesVisible
    {
        get
        {
            return languageID == Localization.LanguageID.English ? EnglishSubtitlesVisible : NonEnglishSubtitlesVisible;
        }
        set
        {
            if (languageID == Localization.LanguageID.English)
                EnglishSubtitlesVisible = value;
            else
                NonEnglishSubtitlesVisible = value;
        }
    }
    
    
    /// <summary>
    /// Marks the state dirty only when the language actually changes.
    /// </summary>
    public int LanguageID
    {
        get
        {
            return languageID;
        }
        set
        {
            if (languageID != value)
            {
                isDirty = true;
                languageID = value;
            }
        }
    }

    /// <summary>
    /// Hides the loading indicator, resets Time.timeScale so the fade runs at normal speed, and
    /// fades alpha from 1 to 0.
    /// </summary>
    public void FadeIn (OnFinishHandler onFinish = null, float fadeTime = FAST_FADE)
    {
        HideLoadingIndicator();
		if (DebuggerLog.Fade)
		{
			UnityEngine.Debug.Log("FADE IN");
		}
        if (!inProgress)
        {
            fadeObject.SetActive (true);
            shouldDisableGameObject = true;
            inProgress = true;
            isFadeIn = true;
            Finished = onFinish;

            Time.timeScale = 1.0f;

            // FadeUpdate treats its second value as a change, so 1 plus -1 ends at alpha 0.
            StartCoroutine(FadeUpdate(1.0f, -1.0f, fadeTime, fadeIn));
        }
        else
        {
			if (DebuggerLog.Fade)
			{
				UnityEngine.Debug.LogWarning("Called fade while fade is in progress: " + isFadeIn);
			}
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    /// <summary>
    /// True while any fade runs, or when the overlay is at least 0.99 opaque.
    /// </summary>
    public bool IsFaded
    {
        get
        {
            if (inProgress)
            {
                return true;
            }
            return fadeMaterial.color.a > 0.99f;
        }
    }

    /// <summary>
    /// Fades alpha from 0 to 0 plus 1, i.e. to black; FadeUpdate may then save before calling
    /// onFinish.
    /// </summary>
    public void FadeOut (OnFinishHandler onFinish = null, float fadeTime = FAST_FADE)
    {
		if (DebuggerLog.Fade)
		{
			UnityEngine.Debug.Log("FADE OUT");
		}
        if (!inProgress)
        {
            fadeObject.SetActive (true);
            shouldDisableGameObject = false;
            inProgress = true;
            isFadeIn = true;
            Finished = onFinish;

            Time.timeScale = 1.0f;
            StartCoroutine(FadeUpdate(0.0f, 1.0f, fadeTime, fadeOut));
        }
        else
        {
			if (DebuggerLog.Fade)
			{
				UnityEngine.Debug.LogWarning("Called fade while fade is in progress " + isFadeIn);
			}
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    /// <summary>
    /// The direction comes from endValue: FadeOut passes 1, so it fades out, and FadeIn passes -1,
    /// so it does not. Audio volume follows one minus the alpha when fadeSound is set.
    /// </summary>
    private IEnumerator FadeUpdate (float startValue, float endValue, float fadeTime, Ease type)
    {
        float time = 0.0f;
        float totalTime = fadeTime;
        bool isFadeOut = endValue > 0.5f;
        
        // Overrides the value set by the caller, so only a fade-in deactivates the overlay
        // afterwards.
        shouldDisableGameObject = !isFadeOut;

		if (DebuggerLog.Fade)
		{
			UnityEngine.Debug.Log ("START FADE");
		}

        fadeMaterial.color = new Color(0.0f, 0.0f, 0.0f, startValue);
        if (fadeSound)
        {
            AudioListener.volume = 1.0f - startValue;
        }

        // Yielding 0 waits one frame, so the start alpha is shown before interpolation begins.
        yield return 0;

        // Uses Time.deltaTime, which tracks Time.timeScale; both fade entry points reset it to 1.
        while (time <= totalTime)
        {
            fadeMaterial.color = new Color(0.0f, 0.0f, 0.0f, Equations.ChangeFloat(time, startValue, endValue, totalTime, type));
            if (fadeSound)
            {
                AudioListener.volume = 1.0f - Equations.ChangeFloat(time, startValue, endValue, totalTime, type);
            }

            time += Time.deltaTime;
            yield return 0;
        }

        // Snaps to the exact end value, since the loop stops before time reaches a sample at
        // totalTime.
        fadeMaterial.color = new Color(0.0f, 0.0f, 0.0f, startValue + endValue);
        if (fadeSound)
        {
            AudioListener.volume = 1.0f - (startValue + endValue);
        }
        yield return 0;

        // Saves only after a fade to black, outside the preloader scene, and only when something
        // changed.
        if (isFadeOut && Application.loadedLevelName != "00_Preloader" && isDirty)
        {
            saving.SetActive(true);

            float elapsed = 0.0f;
            SetSavingMaterial(0.0f);
            // Fades the saving indicator in over 0.1 seconds.
            while (elapsed < 0.1f)
            {
                elapsed += Time.deltaTime;
                SetSavingMaterial(Equations.ChangeFloat(elapsed, 0.0f, 1.0f, 0.1f, Ease.Linear));
                yield return 0;
            }
            SetSavingMaterial (1.0f);
            var startSaving = Time.time;
            var saveGameData = WritePrefs();
            // Waits for the worker and for at least FAST_FADE seconds; a save done in 0.05 seconds
            // still keeps the indicator up until 0.3 seconds have passed.
            while ((saveGameData != null && saveGameData.IsWorking) || (Time.time - startSaving < FAST_FADE))
            {
                yield return 0;
            }
            // When WritePrefs returned null, the pending operation belongs to someone else and is
            // left in place.
            if (saveGameData != null)
                _currentData = null;
            elapsed = 0.0f;
            while (elapsed < 0.1f)
            {
                elapsed += Time.deltaTime;
                SetSavingMaterial(Equations.ChangeFloat(elapsed, 1.0f, -1.0f, 0.1f, Ease.Linear));
                yield return 0;
            }
            SetSavingMaterial(0.0f);
            saving.SetActive(false);
        }
        if (shouldDisableGameObject)
        {
            fadeObject.SetActive (false);
        }
        inProgress = false;
        if (DebuggerLog.Fade)
        {
            UnityEngine.Debug.Log("FADE FINISHED: " + Finished);
        }
        if (Finished != null)
        {
            // The field is cleared before the call so a handler that starts a new fade keeps its
            // own callback.
            var handler = Finished;
            Finished = null;
            handler.Invoke();
        }
    }

    private void SetSavingMaterial(float val)
    {
        Color c = savingMaterial.color;
        c.a = val;
        savingMaterial.color = c;
    }

    public void ShowFade ()
    {
    }

    /// <summary>
    /// Returns true only if this call activated the indicator; the coroutine is started by name so
    /// HideLoadingIndicator can stop it with StopCoroutine(string).
    /// </summary>
    public bool ShowLoadingIndicator()
    {
        if (!loading.activeSelf)
        {
            loading.SetActive(true);
            loadingAlpha = 0.0f;
            StartCoroutine("RotateLoadingIndicator");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs for about one second of scaled time and leaves the indicator fully opaque.
    /// </summary>
    private IEnumerator RotateLoadingIndicator()
    {
        loadingAlpha = 0.0f;
        SetLoadingIndicatorAlpha(loadingAlpha);
        float elapsed = 0.0f;
        while (elapsed < 1.0f)
        {
            elapsed += Time.deltaTime;
            loadingAlpha = Equations.ChangeFloat(elapsed, 0.0f, 1.0f, FAST_FADE, Ease.EaseInOutSine);
			loadingAlpha = 1.0f;
            SetLoadingIndicatorAlpha(loadingAlpha);
            yield return 0;
        }
        loadingAlpha = 1.0f;
        SetLoadingIndicatorAlpha(loadingAlpha);
    }

    private void SetLoadingIndicatorAlpha(float val)
    {
        Color c = loadingMaterial.color;
        c.a = val;
        loadingMaterial.color = c;
    }

    /// <summary>
    /// Stopping a coroutine that is not running does nothing, so this can be called at any time.
    /// </summary>
    public void HideLoadingIndicator()
    {
        StopCoroutine("RotateLoadingIndicator");
        SetLoadingIndicatorAlpha(0.0f);
        loading.SetActive(false);
    }

    /// <summary>
    /// Returns null for a missing array, an out-of-range id or an empty slot.
    /// </summary>
    public AudioClip GetAudioClip(int id)
    {
        if (animSfx == null || id < 0 || id >= animSfx.Length || animSfx[id] == null)
        {
            return null;
        }
        return animSfx[id];
    }
    
    /// <summary>
    /// Narrows every camera to a centered 16:9 viewport, based on the first camera's aspect. With
    /// aspect 2.0, scale is 18, xPos is 2/2/18 ≈ 0.056 and width is ≈ 0.889, and 0.889 × 2.0 ≈
    /// 1.78, i.e. 16:9. At 16:9 or narrower, xPos is 0 and width is 1.
    /// </summary>
    public void SetupCameras ()
    {
        Camera[] cameras = Camera.allCameras;
        if (cameras.Length == 0)
        {
            return;
        }
        
        float scale = 16.0f;
        float xPos = 0.0f;
        
        if (cameras[0].aspect > ASPECT_MAX)
        {
            scale = cameras[0].aspect * 9.0f;
        }
        
        xPos = (scale - 16.0f) / 2.0f / scale;
        scale = 1.0f - (2 * xPos);
        
        for (int i = 0; i < cameras.Length; i++)
        {
            // These two cameras keep their full-screen rect.
            if (cameras[i].name.Equals("CleanCamera") ||
                cameras[i].name.Equals("PianoCamera"))
            {
                continue;
            }
            
            cameras[i].rect = new Rect (xPos, 0.0f, scale, 1.0f);
        }
    }
    
    /// <summary>
    /// A negative value shows the cursor; otherwise the hide timer restarts from now.
    /// </summary>
    public float AutoHideInterval
    {
        get { return autoHideInterval; }
        set
        {
            autoHideInterval = value;
            if (autoHideInterval < 0.0f)
            {
                Screen.showCursor = true;
            }
            else
            {
                nextMouseHide = Time.time + autoHideInterval;
            }
        }
    }
    
    protected void Update()
    {
        var realTime = Time.realtimeSinceStartup;
        
        // A two-second hitch gives a deltaTime of 0.3.
        deltaTime = Mathf.Clamp(realTime - prevTime, 0.0f, FAST_FADE);
		
		prevTime = realTime;
        
        if (autoHideInterval > 0.0f)
        {
            // Any mouse movement or held button restarts the hide timer and shows the cursor
            // again.
            if (Input.mousePosition != oldMousePos ||
                Input.GetMouseButton(0) ||
                Input.GetMouseButton(1) ||
                Input.GetMouseButton(2))
            {
                oldMousePos = Input.mousePosition;
                nextMouseHide = Time.time + AutoHideInterval;

                if (!Screen.showCursor)
                {
					if (DebuggerLog.Global)
					{
						UnityEngine.Debug.Log("SHOW");
					}
                    Screen.showCursor = true;
                }
            }
            
            if (Time.time > nextMouseHide && Screen.showCursor)
            {
				if (DebuggerLog.Global)
				{
                	UnityEngine.Debug.Log("HIDE");
				}
                Screen.showCursor = false;
            }

        }
        
        
        if (cheats)
        {
            if (debugKeys != null)
                for (int i = 0; i < debugKeys.Length; i++)
                    debugKeys[i].Update();

            if (cheats)
            {
                // Three touches all in the bottom 350 pixels (Unity touch positions count up from
                // the bottom) form the bot-GUI gesture.
                var toggleBot = (Input.touchCount >= 3 &&
                                 Input.GetTouch(0).position.y < 350.0f &&
                                Input.GetTouch(1).position.y < 350.0f &&
                                Input.GetTouch(2).position.y < 350.0f);

				// Comparing with the previous frame toggles once per gesture instead of every
				// frame it is held.
				if (Input.GetKeyDown(KeyCode.LeftControl) || (toggleBot && !wasToggleTouch))
				{
					ShowBOTGUI = !ShowBOTGUI;
				}
				wasToggleTouch = toggleBot;
            }

            

            // Keypad 4, 5 and 6 set game speed to 0.1x, 1x and 10x.
            if (Input.GetKeyDown(KeyCode.Keypad4))
                Time.timeScale = 0.1f;
            
            if (Input.GetKeyDown(KeyCode.Keypad5))
                Time.timeScale = 1.0f;
            
            if (Input.GetKeyDown(KeyCode.Keypad6))
                Time.timeScale = 10.0f;

            if (Input.GetKeyDown(KeyCode.LeftAlt))
			{
				MegaFastForward();
			}
        }
    }
    
    /// <summary>
    /// Jumps the music to 93% of its clip length and moves every enabled animation state on the
    /// scene and note emitter to the same time, sampling so the pose applies at once. A 200-second
    /// clip jumps to 186 seconds.
    /// </summary>
    private void MegaFastForward()
    {
        if(Scene.Instance == null || NoteEmitter.Instance == null)
            return;
        
        float time = NoteEmitter.Instance.musicAudioSource.clip.length * 0.93f;
        NoteEmitter.Instance.musicAudioSource.time = time;
        
        Animation animation = Scene.Instance.animation;
        foreach (AnimationState state in animation)
        {
            if (state.enabled)
            {
                state.time = time;
                animation.Sample();
            }
        }
        
        animation = NoteEmitter.Instance.animation;
        foreach (AnimationState state in animation)
        {
            if (state.enabled)
            {
                state.time = time;
                animation.Sample();
            }
        }
        
    }
    
    public void GetCurrentLevelInfo (out Level _level, out LevelStage _levelStage, out GameMode _gameMode, out Difficulty _difficulty, out Level _lastRunningStage)
    {
        _level = currentLevel;
        _levelStage = currentStage;
        _gameMode = currentGameMode;
        _difficulty = difficulty;
        _lastRunningStage = lastRunningStage;
    }
    
    public string GetCurrentLevelString (  )
    {
        var sb = new StringBuilder();
        
        sb.Append("Level: ");
        sb.Append(currentLevel);
        sb.Append(", Stage: ");
        sb.Append(currentStage);
        sb.Append(", Mode: ");
        sb.Append(currentGameMode);
        
        return sb.ToString();
    }
    
    
    /// <summary>
    /// GUI
    /// </summary>
    public void OnGUI()
    {
        // The scale is applied to all GUI drawn by this component; the rest draws only when cheats
        // and the bot GUI are both on.
        GUI.matrix = guiScale;


        if (!cheats || !ShowBOTGUI)
            return;

        if (noteEmitter != null)
        {
            GUILayout.Label(string.Format("TIME: {0}",noteEmitter.musicAudioSource.time.ToString("0.00")));
        }
        
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();


        if (debugKeys != null)
    		for (int i = 0; i < debugKeys.Length; i++)
    			debugKeys[i].OnGUI();
        

        // Formatted once; after that the buffers keep the user's text.
        if (maxFrameStr == null)
        {
            maxFrameStr = DoubleNote.maxFrameDelta.ToString("0.00");
        }
        if (maxTimeStr == null)
        {
            maxTimeStr = DoubleNote.maxTimeDelta.ToString("0.00");
        }

        GUILayout.BeginHorizontal();
        GUILayout.Label("Time");
        var newTime = GUILayout.TextField(maxTimeStr, GUILayout.Width(150.0f));
        float currentTime = 0.0f;
        // Invalid text is never stored, so the field shows the last valid value again on the next
        // frame.
        if (newTime != maxTimeStr && float.TryParse(newTime, 
            NumberStyles.Float, 
            CultureInfo.InvariantCulture, out currentTime))
        {
            DoubleNote.maxTimeDelta = currentTime;
            Debug.Log("Max time delta set to: " + DoubleNote.maxTimeDelta);
            maxTimeStr = newTime;
        }
        GUILayout.EndHorizontal();
        

        GUILayout.BeginHorizontal();
        GUILayout.Label("Frames");
        var newFrame = GUILayout.TextField(maxFrameStr, GUILayout.Width(150.0f));
        int currentFrame = 0;
        if (newFrame != maxFrameStr && int.TryParse(newFrame, out currentFrame))
        {
            DoubleNote.maxFrameDelta = currentFrame;
            Debug.Log("Max frame  detla set to: " + DoubleNote.maxFrameDelta);
            maxFrameStr = newFrame;
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        
        GUILayout.BeginVertical();

        
        GUILayout.BeginHorizontal();
        OnDiffGUI(Difficulty.Easy);
        OnDiffGUI(Difficulty.Normal);
        OnDiffGUI(Difficulty.Hard);
        OnDiffGUI(Difficulty.Chopin);
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        GUILayout.Label("INCREASE");
        // Four adjustable entries per direction; any successful edit recalculates the derived
        // cheat values.
        for (int i = 0; i < 4; i++)
        {
            if (FloatField(ref GameGUI.adventageUp[i], ref advantageUpStr[i], GUILayout.Width(80.0f)))
            {
                GameGUI.RecalcAdvantageCheats();
            }
        }
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        GUILayout.Label("DECREASE");
        for (int i = 0; i < 4; i++)
        {
            if (FloatField(ref GameGUI.adventageDown[i], ref advantageDownStr[i], GUILayout.Width(80.0f)))
            {
                GameGUI.RecalcAdvantageCheats();
            }
        }
        GUILayout.EndHorizontal();

        OnGUIAA();
        
        GUILayout.EndVertical();
        
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Maps the current sample count to a toolbar index; any count other than 2, 4 or 8 shows "No
    /// AA", and choosing it sets 0.
    /// </summary>
    private void OnGUIAA()
    {
        int lastVal = 0;
        switch (QualitySettings.antiAliasing)
        {
            case 2:
                lastVal = 1;
                break;
            case 4:
                lastVal = 2;
                break;
            case 8:
                lastVal = 3;
                break;
        }
        int val = GUILayout.Toolbar(lastVal, aaGUIContent);
        if (val != lastVal)
        {
            int valQ = 0;
            switch (val)
            {
                case 1:
                    valQ = 2;
                    break;
                case 2:
                    valQ = 4;
                    break;
                case 3:
                    valQ = 8;
                    break;
            }
            
            QualitySettings.antiAliasing = valQ;
        }
    }
    
    /// <summary>
    /// Edits a float through a persistent text buffer. Returns true only when the text parses with
    /// the invariant culture; unparsable text is kept so typing can continue while val stays
    /// unchanged. Parsed text is reformatted, so "1.50" becomes "1.5".
    /// </summary>
    public bool FloatField (ref float val, ref string floatString, params GUILayoutOption[] options)
    {
        bool hasChnaged = false;
        if (floatString == null)
        {
            floatString = val.ToString ("0.000", CultureInfo.InvariantCulture);
        }
        string nextFloatStr = GUILayout.TextField (floatString, options);
        if (nextFloatStr != floatString)
        {
            float newValue;
            if (float.TryParse (nextFloatStr,
                NumberStyles.Float, 
                CultureInfo.InvariantCulture, 
                out newValue))
            {
                val = newValue;				
                hasChnaged = true;
                floatString = newValue.ToString (CultureInfo.InvariantCulture);
            }
            else
            {
                floatString = nextFloatStr;
            }
        }
        return hasChnaged;
    }
    
    /// <summary>
    /// Offers a button that marks the next unfinished level as finished, with score 1000 + 2000 ×
    /// difficulty value and that many stars; a difficulty of value 2 gives 5000 and 2 stars. The
    /// button disappears once every level through Boss is done.
    /// </summary>
    private void OnDiffGUI (Difficulty diff)
    {
        GUILayout.BeginVertical();
        GUILayout.Label(diff.ToString(), GUILayout.Width(80.0f));
        int testScene = Instance.GetFinishedLevel (diff);

        if (testScene <= (int)Level.Boss)
        if (GUILayout.Button(((Level)testScene).ToString()))
        {
            Instance.SetLevelResults (diff, (Level) testScene, true, 1000 + (int) diff * 2000, (int) diff);
        }
        if (GUILayout.Button("CLEAR"))
        {
            Instance.ClearProgress (diff);
        }
        GUILayout.EndVertical();
    }

	/// <summary>
	/// When the bot turns off, every piano key gets an end-of-input event so none stays held.
	/// </summary>
	private void ToggleBot()
	{
		NoteEmitter.Instance.enableBot = !NoteEmitter.Instance.enableBot;
		if (NoteEmitter.Instance.enableBot == false)
		{
			for (int i = 0; i < Piano.Instance.keys.Length; i++)
				Piano.Instance.Piano_Action(InputPhase.InputEnded, i);
		}
		
	}

	/// <summary>
	/// CheatFinish is passed 0 for a loss and 1 for a win.
	/// </summary>
	private void DDB_Lose ()
	{
		if (NoteEmitter.Instance)
			NoteEmitter.Instance.CheatFinish (0.0f);
	}

	private void DDB_Win ()
	{
		if (NoteEmitter.Instance)
			NoteEmitter.Instance.CheatFinish (1.0f);
	}

	/// <summary>
	/// The event value chooses the side: 0 here, 1 in DDB_FredericAttack.
	/// </summary>
	private void DDB_OpponentAttack ()
	{
		if (GameGUI.Instance)
			GameGUI.Instance.GenerateEvent(0.0f);
	}

	private void DDB_FredericAttack ()
	{
		if (GameGUI.Instance)
			GameGUI.Instance.GenerateEvent(1.0f);
	}

	/// <summary>
	/// Loads the tester scene directly, without a fade or the loader scene.
	/// </summary>
	private void DDB_SceneTester()
	{
        Application.LoadLevel("MovieTester");
	}

	private void DDB_ToggleBot ()
	{
		if (NoteEmitter.Instance != null)
			ToggleBot();
	}
    
    private void DDB_ShowTextures()
    {
        DisplayTexures();
    }

	private void DDB_ToggleCursor()
	{
		Screen.showCursor = !Screen.showCursor;
	}

	/// <summary>
	/// Same as DDB_Win and DDB_Lose.
	/// </summary>
	private void WinLevel ()
	{
		if (NoteEmitter.Instance)
			NoteEmitter.Instance.CheatFinish (1.0f);
	}
	
	private void LoseLevel ()
	{
		if (NoteEmitter.Instance)
			NoteEmitter.Instance.CheatFinish (0.0f);
	}
    
    
    
	/// <summary>
	/// Reads the process command line for the developer switches. If reading throws, the exception
	/// is logged when enabled and the flags keep their previous values; the large cursor uses a
	/// hotspot at (8, 4).
	/// </summary>
	public static void CheckDeveloper()
	{
        
    	try
		{
			var cmdLine = Environment.CommandLine;
			cheats = cmdLine.Contains("--imchopin");
            UseBIGCursor = cmdLine.Contains("--bigcursor");
		}
		catch (Exception e)
		{
			if (DebuggerLog.Exception)
			{
				UnityEngine.Debug.LogException(e);
			}
		}
        if (UseBIGCursor)
        {
            Cursor.SetCursor(Resources.Load("kursor64", typeof (Texture2D)) as Texture2D,new Vector2(8,4),CursorMode.Auto);
        }
        
	}
    /// <summary>
    /// The setter compares element by element; a null on either side or a count difference counts
    /// as a change. The list is stored by reference, so later edits to it by the caller do not set
    /// the dirty flag.
    /// </summary>
    public List<int> KeyCodes
    {
        get
        {
            return keyCodes;
        }
        set
        {
            bool unchanged = true;
            if (keyCodes != null && value != null && keyCodes.Count == value.Count)
            {
                for (int i = 0; i < keyCodes.Count; i++)
                {
                    if (keyCodes[i] != value[i])
                    {
                        unchanged = false;
                        break;
                    }
                }
            }
            else
            {
                unchanged = false;
            }

            if (!unchanged)
            {
                isDirty = true;
            }
            keyCodes = value;
        }
    }
}
