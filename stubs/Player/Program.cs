// Stand-in for the Unity player: registers the game's scenes and prefabs, loads "00_Preloader"
// and runs frames, driven by commands read from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Main feeds each line of standard input to Run until the host asks to quit or input ends, and
/// prints a line starting with "?" for a command whose argument fails to parse. Each command sets
/// the stub Input or GUI and then steps whole frames through Frames, rather than letting a clock
/// drive the frames as a real player does.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Start(args);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		return 0;
	}

	// Sets the host up from the command line and loads the first scene.
	public static void Start(string[] args)
	{
		Host.Reset();
		Host.PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".piano-game");
		Host.ResourcesPath = null;
		Host.SystemLanguage = SystemLanguage.English;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				Host.PersistentDataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--resources" && i + 1 < args.Length)
				Host.ResourcesPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--lang" && i + 1 < args.Length)
				Host.SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true);
			else if (args[i] == "--platform" && i + 1 < args.Length)
				PhonePlatform.Chosen = (GamePlatform)Enum.Parse(typeof(GamePlatform), args[++i], true);
		}
		Directory.CreateDirectory(Host.PersistentDataPath);
		MenuScenes.Register();
		RegisterStages();
		Host.LoadFirstScene("00_Preloader");
	}

	// Every level and movie scene name that ProgressManager makes.
	static void RegisterStages()
	{
		var names = new ProgressManager();
		for (Level level = Level.Austria; level <= Level.GameIntro; level++)
		{
			if (level > Level.Boss && level != Level.GameIntro)
				continue;
			for (LevelStage stage = LevelStage.Intro; stage <= LevelStage.Outro; stage++)
			{
				names.SelectLevel(level, stage);
				string name = names.GetSceneName();
				if (stage == LevelStage.Level && level != Level.GameIntro)
					LevelScenes.Register(name, level);
				else if (stage != LevelStage.Level)
					MovieScenes.Register(name, stage == LevelStage.Finisher);
			}
		}
	}

	// Runs frames. A real frame lasts long enough for the prefs thread to write its small file, so
	// the Player lets a save started in a frame end before the next one.
	static ProgressManager s_Progress;

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.QuitRequested; i++)
		{
			Host.Step();
			if (!s_Progress)
				s_Progress = UnityEngine.Object.FindObjectOfType<ProgressManager>();
			SaveGameData save = s_Progress ? s_Progress.CurrentSaveGameOperation : null;
			while (save != null && save.IsWorking)
				System.Threading.Thread.Sleep(1);
		}
	}

	// Runs one command; see the README for the list.
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				// The seconds are rounded to whole frames of Host.FrameTime, so a wait of half a
				// frame or less steps no frame at all.
				Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Host.FrameTime));
				break;
			case "click":
				if (PointerOver(arg))
				{
					Input.SetMouseButton(0, true);
					Frames(1);
					Input.SetMouseButton(0, false);
					Frames(1);
				}
				break;
			case "drag":
				Drag(arg);
				break;
			case "tap":
				Tap(arg);
				break;
			case "key":
				Input.SetKey(Key(arg), true);
				Frames(1);
				Input.SetKey(Key(arg), false);
				Frames(1);
				break;
			case "hold":
				Input.SetKey(Key(arg), true);
				Frames(1);
				break;
			case "release":
				Input.SetKey(Key(arg), false);
				Frames(1);
				break;
			case "type":
				foreach (char c in arg)
				{
					// Unity's Input.inputString can hold several characters typed in one frame,
					// but here each character gets a frame of its own.
					Input.inputString = c.ToString();
					Frames(1);
				}
				break;
			case "gui":
				Gui(arg);
				break;
			case "pause":
			case "resume":
				// Unity sends OnApplicationPause itself when the application loses or regains
				// focus, but here only these commands send it, with true for pause and false for
				// resume.
				Host.Broadcast("OnApplicationPause", words[0] == "pause");
				Frames(1);
				break;
			case "look":
				Look();
				break;
			case "quit":
				Host.Quit();
				break;
			default:
				Console.WriteLine("? unknown command: " + words[0]);
				break;
		}
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static void Gui(string arg)
	{
		int index = 0;
		int space = arg.LastIndexOf(' ');
		if (space > 0 && int.TryParse(arg.Substring(space + 1), out index))
			arg = arg.Substring(0, space);
		else
			index = 0;
		if (arg.StartsWith("{"))
			GUI.Type(index, arg.Trim('{', '}'));
		else
			GUI.Press(arg, index);
		Frames(1);
	}

	// Puts the mouse over the active object of that name, as seen by the camera that can click it;
	// with anyObject, over an active object that cannot be clicked too.
	static bool PointerOver(string name, bool anyObject = false)
	{
		GameObject target = null;
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
			if (c.gameObject.name == name && c.enabled)
				target = c.gameObject;
		if (target == null && anyObject)
			target = GameObject.Find(name);
		if (target == null)
		{
			Console.WriteLine("? no active clickable object " + name);
			return false;
		}
		TraceCollider trace = TraceCollider.Instance;
		Camera cam = trace != null && trace.cameras != null && trace.cameras.Length > 0 ? trace.cameras[0].camera : Camera.main;
		if (trace != null && trace.cameras != null)
			foreach (CameraData data in trace.cameras)
				if (data.camera != null && data.camera.enabled)
					cam = data.camera;
		Vector3 p = cam.WorldToScreenPoint(target.transform.TransformPoint(target.collider != null ? target.collider.center : Vector3.zero));
		if (p.x < 0f || p.y < 0f || p.x > Screen.width || p.y > Screen.height)
		{
			Console.WriteLine("? " + name + " is off the screen");
			return false;
		}
		Input.mousePosition = new Vector3(p.x, p.y, 0f);
		return true;
	}

	static void Drag(string arg)
	{
		string[] parts = arg.Split(' ');
		float dx = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0f;
		if (!PointerOver(parts[0]))
			return;
		Input.SetMouseButton(0, true);
		Frames(1);
		const int steps = 6;
		for (int i = 0; i < steps; i++)
		{
			Input.mousePosition += new Vector3(dx / steps, 0f, 0f);
			Frames(1);
		}
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	// One finger touches NAME and lifts the next frame; the other fingers rest low on the left.
	static void Tap(string arg)
	{
		string[] parts = arg.Split(' ');
		int fingers = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		if (!PointerOver(parts[0], true))
			return;
		Touch[] touches = Kit.Array(fingers, i => new Touch { fingerId = i, position = new Vector2(10f * i, 10f), phase = TouchPhase.Stationary });
		touches[0].position = Input.mousePosition;
		touches[0].phase = TouchPhase.Began;
		Input.SetTouches(touches);
		Frames(1);
		touches[0].phase = TouchPhase.Ended;
		Input.SetTouches(touches);
		Frames(1);
		Input.SetTouches();
	}

	// The loaded scene, then each active object that shows something, then the GUI drawn.
	public static void Look()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		var lines = new List<string>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			SpriteText text = go.GetComponent<SpriteText>();
			Renderer r = go.renderer;
			bool clickable = go.GetComponent<BroadcastCollider>() != null && go.collider != null && go.collider.enabled;
			bool shown = r != null && r.enabled;
			AudioSource audio = go.GetComponent<AudioSource>();
			bool sounding = audio != null && (audio.isPlaying || audio.lastOneShot != null);
			if (!shown && !clickable && text == null && !sounding)
				continue;
			if (go.transform.lossyScale.sqrMagnitude < 1e-4f)
				continue;
			// A note shows while it is in use, its body and letter along with it.
			Note note = null;
			for (Transform t = go.transform; t != null && note == null; t = t.parent)
				note = t.GetComponent<Note>();
			if (note != null && !note.InUse)
				continue;
			string line = "  " + (go.transform.parent != null ? go.transform.parent.name + "/" : "") + go.name;
			if (text != null && shown && !string.IsNullOrEmpty(text.Text))
				line += " \"" + text.Text.Replace("\n", " / ") + "\"";
			if (shown && r.sharedMaterial != null && r.sharedMaterial.color.a < 0.99f)
				line += " (alpha " + Mathf.Max(r.sharedMaterial.color.a, 0f).ToString("0.00", CultureInfo.InvariantCulture) + ")";
			if (clickable)
				line += " [click]";
			if (sounding && audio.isPlaying)
				line += " (playing " + audio.clip.name + " at " + audio.time.ToString("0.0", CultureInfo.InvariantCulture) + " s)";
			if (sounding && audio.lastOneShot != null)
				line += " (played " + audio.lastOneShot.name + ")";
			lines.Add(line);
		}
		for (int i = 0; i < lines.Count; i++)
		{
			int same = 1;
			while (i + same < lines.Count && lines[i + same] == lines[i])
				same++;
			Console.WriteLine(same > 1 ? lines[i] + " x" + same : lines[i]);
			i += same - 1;
		}
		foreach (var drawn in Host.GuiDrawn)
			Console.WriteLine("  gui " + drawn.Value);
	}
}
