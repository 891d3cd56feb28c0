/*
 * The level screen. It shows the running score, counts released and caught notes, and keeps the
 * advantage between the player (figure1) and the opponent (figure2): it starts at 0.5, correct
 * presses raise it and wrong presses lower it by the difficulty's step. Special attacks go to
 * whoever leads. At the end of the music it shows and stores the statistics, then plays the
 * finisher movie and moves on to the outro (won) or loads the level again (lost).
 */
using System.Collections;
using UnityEngine;

public class GameGUI : MonoBehaviour
{
	private static GameGUI instance;

	// Fractions of the level's maximum score for one, two and three stars.
	private static readonly float[] starThresholds = new float[] { 0.4f, 0.6f, 0.8f };

	public static GameGUI Instance
	{
		get
		{
			return instance;
		}
	}

	public static bool PauseDebug = false;

	// Advantage steps per difficulty (Easy, Normal, Hard, Chopin); the cheat GUI edits them.
	public static float[] adventageUp = new float[] { 0.03f, 0.025f, 0.02f, 0.015f };
	public static float[] adventageDown = new float[] { 0.01f, 0.015f, 0.02f, 0.025f };

	public GameState gameState = GameState.Game;
	public float advantagePercent = 0.5f;

	public SpriteText scoreText;

	public GameObject statisticsRoot;
	public SpriteText statisticsScoreText;
	public SpriteText statisticsNotesText;
	public SpriteText statisticsResultText;
	public float statisticsTime = 3.0f;

	public GameObject pauseRoot;
	public PushButton resumeButton;

	public CutsceneLoader cutsceneLoader;

	private int releasedNoteAmount;
	private int caughtNoteAmount;
	private int goldCaughtAmount;
	private bool allPerfect = true;
	private float advantageUp;
	private float advantageDown;
	private float pausedMusicTime;
	private bool musicWasPlaying;

	void Awake()
	{
		instance = this;
		NoteEmitter.gameUIInstance = this;
		gameState = GameState.Game;
		statisticsRoot.SetActive(false);
		pauseRoot.SetActive(false);
		resumeButton.Click += ResumeButton_Click;
	}

	void Start()
	{
		ProgressManager.Instance.FadeIn(null, ProgressManager.FAST_FADE);
		RecalcAdvantageCheats();
		Piano.KeyPressedCorrectly += Piano_KeyPressedCorrectly;
		Piano.KeyPressedIncorrectly += Piano_KeyPressedIncorrectly;
	}

	void Update()
	{
		scoreText.Text = Note.scoreEmitterInstance.Score.ToString();
	}

	public static void RecalcAdvantageCheats()
	{
		if (instance == null)
			return;
		int difficulty = (int)ProgressManager.Instance.Difficulty;
		instance.advantageUp = adventageUp[difficulty];
		instance.advantageDown = adventageDown[difficulty];
	}

	private void Piano_KeyPressedCorrectly()
	{
		advantagePercent = Mathf.Clamp(advantagePercent + advantageUp, 0.0f, 1.0f);
	}

	private void Piano_KeyPressedIncorrectly()
	{
		advantagePercent = Mathf.Clamp(advantagePercent - advantageDown, 0.0f, 1.0f);
	}

	public void IncreaseReleasedNoteAmount()
	{
		releasedNoteAmount++;
	}

	public void IncreaseCaughtNoteAmount()
	{
		caughtNoteAmount++;
	}

	public void goldCatch()
	{
		goldCaughtAmount++;
	}

	public void ResetAllPerfect()
	{
		allPerfect = false;
	}

	/// <summary>
	/// 1: the player's figure attacks, 0: the opponent attacks, -1: whoever leads on advantage.
	/// The figures run the coroutines, so they outlive this object being hidden.
	/// </summary>
	public void GenerateEvent(float attacker)
	{
		if (attacker < 0)
			attacker = advantagePercent >= 0.5f ? 1.0f : 0.0f;

		BaseFigure player = NoteEmitter.Instance.figure1;
		BaseFigure opponent = NoteEmitter.Instance.figure2;
		if (attacker >= 0.5f)
		{
			player.StartCoroutine(player.ReleaseAttack());
			opponent.StartCoroutine(opponent.ReleaseHit());
			ProgressManager.Instance.AnyAttackUsed = true;
			ProgressManager.Instance.AnyAttackUsedEver = true;
		}
		else
		{
			opponent.StartCoroutine(opponent.ReleaseAttack());
			player.StartCoroutine(player.ReleaseHit());
		}
	}

	public void PauseGame(bool pause)
	{
		AudioSource music = NoteEmitter.Instance.musicAudioSource;
		if (pause)
		{
			if (gameState != GameState.Game)
				return;
			gameState = GameState.Pause;
			Time.timeScale = 0.0f;
			musicWasPlaying = music.isPlaying;
			pausedMusicTime = music.time;
			music.Pause();
			pauseRoot.SetActive(true);
			if (PauseDebug)
				Debug.Log("Paused");
		}
		else
		{
			if (gameState != GameState.Pause)
				return;
			gameState = GameState.Game;
			Time.timeScale = 1.0f;
			if (musicWasPlaying)
			{
				music.Play();
				music.time = pausedMusicTime;
			}
			pauseRoot.SetActive(false);
			if (PauseDebug)
				Debug.Log("Resumed");
		}
	}

	private void ResumeButton_Click(BaseButton source)
	{
		PauseGame(false);
	}

	public void ShowStatistics()
	{
		if (gameState == GameState.End)
			return;
		gameState = GameState.End;

		Difficulty difficulty = ProgressManager.Instance.Difficulty;
		int score = Note.scoreEmitterInstance.Score;
		bool won = advantagePercent >= 0.5f;
		int stars = GetStarsCount(score, NoteEmitter.Instance.maxScoreValue[(int)difficulty]);
		string result = won ? "WON" : "LOST";

		Debug.Log(string.Format("STATISTICS score {0}, caught {1}, released {2}, bonus {3}, all perfect {4}, stars {5}, {6}",
			score, caughtNoteAmount, releasedNoteAmount, goldCaughtAmount, allPerfect, stars, result));

		statisticsRoot.SetActive(true);
		statisticsScoreText.Text = score.ToString();
		statisticsNotesText.Text = caughtNoteAmount + " / " + releasedNoteAmount;
		statisticsResultText.Text = result;

		ProgressManager.Instance.SetLevelResults(difficulty, ProgressManager.Instance.GetCurrentLevel(), won, score, stars);

		StartCoroutine(FinishLevel(won));
	}

	private int GetStarsCount(int score, int maxScore)
	{
		float fraction = maxScore > 0 ? (float)score / maxScore : 0.0f;
		int stars = 0;
		while (stars < starThresholds.Length && fraction >= starThresholds[stars])
		{
			stars++;
		}
		return stars;
	}

	private IEnumerator FinishLevel(bool won)
	{
		yield return new WaitForSeconds(statisticsTime);

		if (won)
		{
			// The loader hides this object while the movie plays, which would stop a coroutine
			// running here, so the loader runs the wait.
			cutsceneLoader.StartCoroutine(PlayFinisher());
		}
		else
		{
			ProgressManager.Instance.SetLevelStage(LevelStage.Level);
			ProgressManager.Instance.LoadNextStage();
		}
	}

	private IEnumerator PlayFinisher()
	{
		statisticsRoot.SetActive(false);
		cutsceneLoader.LoadMovie();
		while (!cutsceneLoader.Done)
			yield return 0;

		ProgressManager.Instance.SetLevelStage(LevelStage.Outro);
		ProgressManager.Instance.LoadNextStage();
	}
}
