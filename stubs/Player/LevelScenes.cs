// Stand-in for the Unity player: the level scenes. Each carries the piano, the seven note paths,
// one note of each kind for NoteEmitter to clone, the two figures with their special attacks,
// the level GUI and a short placeholder chart (or the chart found in the resources folder).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

static class LevelScenes
{
	// Times on a note path's clip: the note enters the key, reaches each zone, leaves, and ends.
	public const float EnterKey = 1.6f, PreExcellent = 1.7f, Perfect = 1.8f, PostExcellent = 1.9f, PostGood = 2.0f, ExitKey = 2.1f, PathEnd = 2.6f;

	// The placeholder chart: time, event, argument. Odd paths are white keys, even paths black.
	static readonly string[] PlaceholderChart =
	{
		"0 StartMusic", "0.5 ChangeReleaseNotePath 1", "0.5 ReleaseNormalNote",
		"1 ChangeReleaseNotePath 2", "1 ReleaseNormalNote",
		"1.5 ChangeReleaseNotePath 3", "1.5 ReleaseLongNote 600",
		"2.5 ChangeReleaseNotePath 4", "2.5 ReleaseComboNote 600",
		"3.5 ChangeReleaseNotePath 1", "3.5 ReleaseSlideNote 1",
		"5.5 ChangeReleaseNotePath 3", "5.5 ReleaseDoubleNote",
		"6 ReleaseSpecialAttack",
		"6.5 ChangeReleaseNotePath 5", "6.5 ReleaseNormalNote",
		"7 ChangeReleaseNotePath 0", "7 ReleaseNormalNote",
		"7.5 ChangeReleaseNotePath 6", "7.5 ReleaseNormalNote",
		"8 ChangeReleaseNotePath 1", "8 ReleaseNormalNote",
		"11 EndOfMusic"
	};

	public static void Register(string name, Level level)
	{
		Host.RegisterScene(name, () => Build(name, level));
	}

	static void Build(string name, Level level)
	{
		Kit.NewScene();
		Kit.MainCamera();
		GameObject specialRoot = Kit.Obj("SpecialCameraRoot");
		Camera special = Kit.Add<Camera>("SpecialCamera", specialRoot);
		special.tag = "SpecialCamera";

		Scene scene = Kit.Add<Scene>("Scene");
		AnimationClip[] chart = Chart(name);
		// This scene clip is given the chart's length directly. In Unity, an AnimationClip's
		// length is read-only and comes from its curves and events, not from a constructor
		// argument.
		Kit.Anim(scene.gameObject, Kit.Clip("SceneAnimation", chart[0].length));
		GameObject graphics = Kit.Obj("Graphics3D");

		ScoreEmitter score = Kit.Add<ScoreEmitter>("ScoreEmitter");
		score.catchesPerMultiplier = 2;
		SoundEffects sounds = Kit.Add<SoundEffects>("SoundEffects");
		sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
		// These wrong-note clips are silent and hold only a name and a length. Unity's AudioClip
		// has no public constructor: its clips come from imported assets or from AudioClip.Create.
		sounds.fakeSounds = Kit.Array(7, i => new AudioClip("wrong_" + i, 0.5f));

		NoteEmitter emitter = Kit.Add<NoteEmitter>("NoteEmitter");
		emitter.enableBot = false;
		Kit.Anim(emitter.gameObject, chart);
		emitter.sceneAnimation = scene.animation;
		emitter.musicAudioSource = emitter.gameObject.AddComponent<AudioSource>();
		emitter.musicAudioSource.clip = new AudioClip(name, chart[0].length);
		emitter.notePaths = Kit.Array(7, i => Path(i, graphics));
		emitter.figure1 = Figure<BaseFigure>("Frederic", graphics, 0);
		emitter.figure2 = Opponent(level, graphics);
		LookAtCamera labels = Kit.Add<LookAtCamera>("FigureLabels", graphics);
		labels.cam = special.transform;
		labels.objectArray = new[] { Kit.Text("FredericName", labels, "Frederic").transform, Kit.Text("OpponentName", labels, level.ToString()).transform };
		emitter.specialBackgroungs = new Special[0];
		emitter.maxScoreValue = new[] { 3500, 3500, 3500, 3500 };
		GameObject notes = Kit.Obj("Notes", graphics);
		emitter.normalWhiteNotes = new[] { Note<NormalNote>("NormalWhiteNote", notes) };
		emitter.normalBlackNotes = new[] { Note<NormalNote>("NormalBlackNote", notes) };
		emitter.longWhiteNotes = new[] { Note<LongNote>("LongWhiteNote", notes) };
		emitter.longBlackNotes = new[] { Note<LongNote>("LongBlackNote", notes) };
		emitter.slideWhiteNote = new[] { Note<SlideNote>("SlideWhiteNote", notes) };
		emitter.slideBlackNote = new[] { Note<SlideNote>("SlideBlackNote", notes) };
		emitter.comboWhiteNotes = new[] { Note<ComboNote>("ComboWhiteNote", notes) };
		emitter.comboBlackNotes = new[] { Note<ComboNote>("ComboBlackNote", notes) };
		emitter.doubleWhiteNotes = new[] { Note<DoubleNote>("DoubleWhiteNote", notes) };
		emitter.bonusNotes = new[] { Note<BonusNote>("BonusNote", notes) };
		emitter.normalWhiteNotesCount = emitter.normalBlackNotesCount = 4;
		emitter.longWhiteNotesCount = emitter.longBlackNotesCount = emitter.slideWhiteNoteCount = emitter.slideBlackNoteCount = 2;
		emitter.comboWhiteNotesCount = emitter.comboBlackNotesCount = emitter.doubleWhiteNotesCount = emitter.bonusNotesCount = 2;

		Piano piano = Kit.Add<Piano>("Piano", graphics);
		piano.keys = Kit.Array(7, i =>
		{
			GameObject go = Kit.Obj("keys_" + i, piano);
			go.transform.position = new Vector3(-3f + i, -4f, 0f);
			return new Piano.Key
			{
				id = i,
				brodcastCollider = Kit.Clickable(go),
				animation = Kit.Anim(go, Kit.Clip("Press", 0.1f)),
				mesh = go.AddComponent<MeshRenderer>(),
				letter = Kit.Text("Letter", go.transform)
			};
		});

		GameGUI gui = Kit.Add<GameGUI>("GameGUI");
		gui.scoreText = Kit.Text("Score", gui, "0");
		gui.scoreText.gameObject.AddComponent<EdgeSnap>();
		AspectAlign bar = Kit.Renderer<SpriteRenderer>("AdvantageBar", gui).gameObject.AddComponent<AspectAlign>();
		bar.scaled = true;
		bar.maxScale = new Vector3(1.2f, 1f, 1f);
		bar.screenEdgeAlign = AspectAlign.AlignTypes.LeftEdge;
		gui.statisticsRoot = Kit.Obj("Statistics", gui);
		gui.statisticsScoreText = Kit.Text("StatisticsScore", gui.statisticsRoot.transform);
		gui.statisticsNotesText = Kit.Text("StatisticsNotes", gui.statisticsRoot.transform);
		gui.statisticsResultText = Kit.Text("StatisticsResult", gui.statisticsRoot.transform);
		gui.pauseRoot = Kit.Obj("Pause", gui);
		Kit.Text("PauseText", gui.pauseRoot.transform, "Paused");
		gui.resumeButton = Kit.Button("resumeButton", gui.pauseRoot.transform);
		gui.cutsceneLoader = Kit.Add<CutsceneLoader>("CutsceneLoader");
	}

	// The chart's music events, as NoteEmitter plays them: one clip for Easy and Normal, one for
	// Hard and Chopin. A chart file "Charts/NAME.txt" (lines "time event [argument]") is used for
	// both when the resources folder has one.
	static AnimationClip[] Chart(string name)
	{
		TextAsset file = Resources.Load("Charts/" + name, typeof(TextAsset)) as TextAsset;
		string[] lines = file != null ? file.text.Split('\n') : PlaceholderChart;
		var events = new List<AnimationEvent>();
		foreach (string line in lines)
		{
			string[] words = line.Trim().Split(' ');
			if (words.Length < 2)
				continue;
			var e = new AnimationEvent { time = float.Parse(words[0], CultureInfo.InvariantCulture), functionName = words[1] };
			if (words.Length > 2)
			{
				e.floatParameter = float.Parse(words[2], CultureInfo.InvariantCulture);
				e.intParameter = (int)e.floatParameter;
			}
			events.Add(e);
		}
		float length = 0f;
		foreach (AnimationEvent e in events)
			length = Mathf.Max(length, e.time);
		return new[]
		{
			Kit.Clip("NormalMusicEvents", length, WrapMode.Once, events.ToArray()),
			Kit.Clip("HardMusicEvents", length, WrapMode.Once, events.ToArray())
		};
	}

	static NotePath Path(int index, GameObject parent)
	{
		NotePath path = Kit.Add<NotePath>("NotePath_" + index, parent);
		path.lineRenderer = path.GetComponent<LineRenderer>();
		path.animationComponent = Kit.Anim(path.gameObject, Kit.Clip("Shake", 0.3f));
		return path;
	}

	// A note: the object with the note script moves along a path (its clips "0" to "6" send the
	// zone events); its child is the spinning body with the flare.
	static T Note<T>(string name, GameObject parent) where T : Note
	{
		GameObject go = Kit.Obj(name, parent);
		T note = go.AddComponent<T>();
		var clips = new List<AnimationClip>();
		for (int i = 0; i < 7; i++)
			clips.Add(Kit.Clip(i.ToString(), PathEnd, WrapMode.Once,
				Kit.Event(EnterKey, "EnterKey_PreGood"), Kit.Event(PreExcellent, "PreExcellent"), Kit.Event(Perfect, "Perfect"),
				Kit.Event(PostExcellent, "PostExcellent"), Kit.Event(PostGood, "PostGood"), Kit.Event(ExitKey, "ExitKey"), Kit.Event(PathEnd, "Drop")));
		clips.Add(Kit.Clip("BonusMove", 3f, WrapMode.Once, Kit.Event(0.5f, "ConnectDelegate"), Kit.Event(3f, "Drop")));
		note.parentAnimation = Kit.Anim(go, clips.ToArray());
		note.parentTransform = go.transform;
		GameObject body = Kit.Obj("Body", go);
		body.AddComponent<MeshRenderer>();
		note.noteTransform = body.transform;
		note.noteAnimation = Kit.Anim(body, Kit.Clip("SlowRotation", 1f, WrapMode.Loop), Kit.Clip("FastRotation", 1f, WrapMode.Loop), Kit.Clip("ScaleDown", 0.25f));
		note.lanceFlareComponent = body.AddComponent<LensFlare>();
		if (note is LongNote)
			(note as LongNote).trail = body.AddComponent<TrailRenderer>();
		if (note is ComboNote)
			(note as ComboNote).trail = body.AddComponent<TrailRenderer>();
		if (note is BonusNote)
		{
			BonusNote bonus = note as BonusNote;
			bonus.noteBrodcastCollider = Kit.Clickable(go);
			bonus.boxCollider = go.collider;
			bonus.boxCollider.enabled = false;
			bonus.emitter = body.AddComponent<ParticleEmitter>();
			bonus.text = Kit.Text("Letter", Kit.Obj("LetterHolder", go).transform);
		}
		return note;
	}

	static BaseFigure Opponent(Level level, GameObject parent)
	{
		switch (level)
		{
			case Level.USA:
				return Figure<LadyGagaFigure>("Opponent", parent, 1);
			case Level.Sweden:
				return Figure<ABBAFigure>("Opponent", parent, 1);
			case Level.Mongolia:
				return Figure<MongolFigure>("Opponent", parent, 1);
			default:
				return Figure<BaseFigure>("Opponent", parent, 1);
		}
	}

	// A figure idling, with one special attack and one hit, each an Animator that ends in "End".
	// Its idle plays the sound effect of that id at 0.5 + id seconds, so the two figures' sounds come apart.
	static T Figure<T>(string name, GameObject parent, int sound) where T : BaseFigure
	{
		GameObject go = Kit.Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		T figure = go.AddComponent<T>();
		go.AddComponent<AnimationSFXPlayer>();
		AnimationClip idle = Kit.Clip("Idle", 2f, WrapMode.Once, Kit.Event(0.5f + sound, "PlaySound", sound));
		figure.Idles = new[] { idle };
		figure.IdleAnim = idle;
		figure.Fails = new AnimationClip[0];
		Kit.Anim(go, idle);
		figure.Attacks = new[] { Special(name + "Attack", go) };
		figure.Hits = new[] { Special(name + "Hit", go) };
		return figure;
	}

	static Special Special(string name, GameObject parent)
	{
		Special special = Kit.Add<Special>(name, parent);
		special.gameObject.AddComponent<MeshRenderer>();
		Animator animator = special.gameObject.AddComponent<Animator>();
		// The Animator's states are added here in code. A Unity Animator has no AddState method
		// and takes its states from the AnimatorController asset assigned to it.
		animator.AddState("Play", 1f, null, "End");
		animator.AddState("End", 1f, "End");
		return special;
	}
}
