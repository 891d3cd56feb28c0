// Stand-in for the Unity player: the preloader, loader, menu, help, credits and scene tester
// scenes, and the prefabs, built in code with only the objects their scripts use.
using UnityEngine;

static class MenuScenes
{
	public static void Register()
	{
		Host.RegisterScene("00_Preloader", Preloader);
		Host.RegisterScene("SceneLoader", () => Kit.Add<SceneLoader>("SceneLoader"));
		Host.RegisterScene("Menu", Menu);
		Host.RegisterScene("MenuHelp", Help);
		Host.RegisterScene("MenuCredits", Credits);
		Host.RegisterScene("MovieTester", () => { Kit.MainCamera(); Kit.Add<MovieTester>("MovieTester"); });
		Host.RegisterPrefab("Prefabs/ProgressManager", ProgressManagerPrefab);
		Host.RegisterPrefab("Prefabs/Subtitles/subtitle", SubtitlePrefab);
	}

	static GameObject ProgressManagerPrefab()
	{
		ProgressManager pm = Kit.Add<ProgressManager>("ProgressManager");
		pm.gameObject.AddComponent<TextureLoader>();
		pm.fadeRenderer = Kit.Renderer<MeshRenderer>("Fade", pm);
		pm.fadeObject = pm.fadeRenderer.gameObject;
		pm.loadingRenderer = Kit.Renderer<MeshRenderer>("Loading", pm);
		pm.loading = pm.loadingRenderer.gameObject;
		pm.savingRenderer = Kit.Renderer<MeshRenderer>("Saving", pm);
		pm.saving = pm.savingRenderer.gameObject;
		pm.cleanCamera = Kit.Add<Camera>("CleanCamera", pm);
		pm.cleanCamera.tag = "CleanCamera";
		// These effect clips are also silent and hold only a name and a length. Unity builds
		// AudioClips from assets or with AudioClip.Create, not with a public constructor.
		pm.animSfx = Kit.Array(3, i => new AudioClip("sfx_" + i, 0.5f));
		pm.sfxMusicality = new AudioClip("Musicality", 1f);
		pm.sfxYouLose = new AudioClip("YouLose", 1f);
		return pm.gameObject;
	}

	static GameObject SubtitlePrefab()
	{
		SpriteText text = Kit.Text("subtitle", null);
		text.gameObject.AddComponent<AspectAlign>();
		return text.gameObject;
	}

	static void Preloader()
	{
		Kit.NewScene();
		Kit.MainCamera();
		Preloader pre = Kit.Add<Preloader>("Preloader");
		pre.logo = Kit.Renderer<SpriteRenderer>("Logo", pre);
		pre.designed = Kit.Renderer<SpriteRenderer>("Designed", pre);
		pre.whiteBkg = Kit.Renderer<MeshRenderer>("WhiteBackground", pre).gameObject;
		pre.designedAudsio = pre.gameObject.AddComponent<AudioSource>();
	}

	// A button with a label whose localizedId is the button's name.
	static PushButton Labelled(string name, Component parent, MonoBehaviour target, string method, string label)
	{
		PushButton b = Kit.Button(name, parent, target, method);
		Kit.Text("Label", b, label, name).spriteTextTag = "main";
		return b;
	}

	static T MenuObject<T>(string name, GameObject root, PushButton back, GameObject parentMenu) where T : Menu
	{
		T menu = Kit.Add<T>(name, root);
		menu.BackButton = back;
		menu.ParentMenu = parentMenu;
		return menu;
	}

	static void Menu()
	{
		Kit.NewScene();
		Kit.MainCamera();
		Kit.Add<Camera>("PianoCamera").enabled = false;

		DimmedFredericMenu dim = Kit.Add<DimmedFredericMenu>("DimmedFredericMenu");
		dim.notesParticles = Kit.Add<ParticleSystem>("NotesParticles", dim);
		dim.fredericDimmed = Kit.Renderer<SpriteRenderer>("FredericDimmed", dim);
		dim.fredericNormal = Kit.Renderer<SpriteRenderer>("FredericNormal", dim);
		dim.rays = Kit.Obj("Rays", dim).transform;
		Kit.Renderer<SpriteRenderer>("Ray", dim.rays);

		GameObject root = Kit.Obj("Menus");
		GameObject logo = Kit.Renderer<SpriteRenderer>("FredericLogo", root.transform).gameObject;
		PushButton back = Labelled("BackButton", root.transform, null, null, "Back");

		MainMenu main = MenuObject<MainMenu>("MainMenu", root, back, null);
		main.fredericLogo = logo;
		main.dimMode = global::Menu.DimMode.Normal;
		main.PlayButton = Labelled("PlayButton", main, main, "PlayButtonPressed", "Play");
		main.ChapterSelectButton = Labelled("ChapterSelectButton", main, main, "ChapterSelectPressed", "Chapter select");
		main.ControlsButton = Labelled("ControlsButton", main, main, "ControlsButtonPressed", "Controls");
		main.CreditsButton = Labelled("CreditsButton", main, main, "CreditsButtonPressed", "Credits");
		main.LanguageButton = Labelled("LanguageButton", main, main, "LanguageButtonPressed", "Language");
		main.HelpButton = Labelled("HelpButton", main, main, "HelpButtonPressed", "Help");
		main.ExitButton = Labelled("ExitButton", main, main, "ExitButtonPressed", "Exit");
		main.leaderboardButton = Labelled("leaderboardButton", main, main, "OnGameCenterButtonPressed", "Leaderboards").gameObject;
		main.buySoundtrackButton = Labelled("buySoundtrackButton", main, main, "OnBuySoundtrack", "Soundtrack").gameObject;
		main.frederic1Button = Labelled("frederic1Button", main, main, "OnBuyFrederic", "Buy the first game").gameObject;
		Labelled("FEButton", main, main, "OnFEButton", "More games");
		main.leaderBoardSprite = Kit.Renderer<SpriteRenderer>("leaderBoardSprite", main.leaderboardButton.transform).gameObject;
		main.langObject = Kit.Renderer<SpriteRenderer>("langObject", main);
		main.languages = Kit.Array(9, i => new Sprite { name = "flag_" + i });

		PlayMenu play = MenuObject<PlayMenu>("PlayMenu", root, back, main.gameObject);
		DifficultyMenu difficulty = MenuObject<DifficultyMenu>("DifficultyMenu", root, back, play.gameObject);
		play.DifficultyMenu = difficulty.gameObject;
		play.NewGameButton = Labelled("NewGameButton", play, play, "NewGamePushed", "New game");
		play.ContinueGameButton = Labelled("ContinueGameButton", play, play, "ContinueGamePushed", "Continue");
		difficulty.EasyButton = Labelled("EasyButton", difficulty, difficulty, "EasyPushed", "Easy");
		difficulty.NormalButton = Labelled("NormalButton", difficulty, difficulty, "NormalPushed", "Normal");
		difficulty.HardButton = Labelled("HardButton", difficulty, difficulty, "HardPushed", "Hard");
		difficulty.ChopinButton = Labelled("ChopinButton", difficulty, difficulty, "ChopinPushed", "Chopin");

		ChapterSelectMenu chapters = MenuObject<ChapterSelectMenu>("ChapterSelectMenu", root, back, main.gameObject);
		ChapterSelectDifficultyMenu chapterDifficulty = MenuObject<ChapterSelectDifficultyMenu>("ChapterSelectDifficultyMenu", root, back, chapters.gameObject);
		MovieSelectMenu movies = MenuObject<MovieSelectMenu>("MovieSelectMenu", root, back, chapters.gameObject);
		chapters.movieSelectMenu = movies.gameObject;
		chapters.movieSelectButton = Labelled("movieSelectButton", chapters, chapters, "OnMovieSelectButton", "Movies");
		chapters.LevelButtons = Kit.Array(ProgressManager.LEVEL_COUNT, i =>
		{
			ChapterButton b = Kit.Button<ChapterButton>("LevelButtons_" + i, chapters);
			b.Level = (Level)i;
			b.UnlockCover = Kit.Renderer<SpriteRenderer>("UnlockCover", b).gameObject;
			b.difficultyMenu = chapterDifficulty.gameObject;
			Kit.Text("Label", b, ((Level)i).ToString());
			return b;
		});
		chapterDifficulty.finishBackground = Kit.Renderer<SpriteRenderer>("finishBackground", chapterDifficulty).gameObject;
		string[] difficultyNames = { "Easy", "Normal", "Hard", "Chopin" };
		chapterDifficulty.difficulty = Kit.Array(4, i =>
		{
			GameObject holder = Kit.Obj("difficulty_" + i, chapterDifficulty);
			var data = new ChapterData { root = holder };
			data.button = Labelled(difficultyNames[i] + "DifficultyButton", holder.transform, chapterDifficulty, "On" + difficultyNames[i] + "DifficultySelected", difficultyNames[i]);
			Transform results = Kit.Obj("Results", holder).transform;
			data.scoreText = Kit.Text("scoreText", results);
			data.stars = Kit.Array(3, j => Kit.Renderer<SpriteRenderer>("Star_" + j, results).gameObject);
			return data;
		});
		MovieList(movies);

		LanguageMenu language = MenuObject<LanguageMenu>("LanguageMenu", root, back, main.gameObject);
		language.flags = Kit.Array(9, i => Kit.Renderer<SpriteRenderer>("flags_" + i, language));
		string[] languageNames = { "English", "German", "Espaniol", "French", "Italian", "Polski", "Russian", "Japanise", "Chinese" };
		language.buttonLanguages = Kit.Array(9, i => (BaseButton)Labelled("buttonLanguages_" + i, language, null, null, languageNames[i]));

		ControlsMenu controls = MenuObject<ControlsMenu>("ControlsMenu", root, back, main.gameObject);
		Controls(controls);

		main.PlayMenu = play.gameObject;
		main.DifficultyMenu = difficulty.gameObject;
		main.ChapterSelectionMenu = chapters.gameObject;
		main.ChapterSelectDifficultyMenu = chapterDifficulty.gameObject;
		main.MovieSelectMenu = movies.gameObject;
		main.LanguageMenu = language.gameObject;
		main.ControlMenu = controls.gameObject;
		foreach (GameObject menu in new[] { play.gameObject, difficulty.gameObject, chapters.gameObject, chapterDifficulty.gameObject, movies.gameObject, language.gameObject, controls.gameObject })
			menu.SetActive(false);
	}

	// The movie list: the game intro, then each level's intro and outro, on pages the slider moves.
	static void MovieList(MovieSelectMenu movies)
	{
		MovieSlider slider = Kit.Add<MovieSlider>("MovieSlider", movies);
		slider.movingParent = Kit.Obj("Movies", slider).transform;
		slider.backgroundCollider = Kit.Clickable(Kit.Obj("SliderBackground", slider));
		slider.backgroundCollider.transform.position = new Vector3(0f, -3f, 1f);
		slider.backgroundCollider.transform.localScale = new Vector3(16f, 2f, 1f);
		slider.backgroundCollider.Drag = true;
		slider.backgroundCollider.InsideDrag = false;
		slider.buttonLeftRen = Kit.Button("LeftButton", movies, slider, "OnLeftButtonPushed").gameObject.AddComponent<SpriteRenderer>();
		slider.buttonRightRen = Kit.Button("RightButton", movies, slider, "OnRightButtonPushed").gameObject.AddComponent<SpriteRenderer>();
		slider.current = Kit.Renderer<SpriteRenderer>("CurrentPage", movies);
		const int perPage = 6;
		const int count = 1 + 2 * ProgressManager.LEVEL_COUNT;
		slider.PageSize = 7f;
		slider.SliderBorderMinX = -slider.PageSize * ((count - 1) / perPage);
		movies.buttonMovies = Kit.Array(count, i =>
		{
			GameObject go = Kit.Obj("buttonMovies_" + i, slider.movingParent);
			go.transform.localPosition = new Vector3(-2.5f + i / perPage * slider.PageSize + i % perPage, -1.5f, 0f);
			BroadcastCollider bcoll = Kit.Clickable(go);
			bcoll.Drag = true;
			bcoll.InsideDrag = false;
			MovieSelectButton b = go.AddComponent<MovieSelectButton>();
			b.bcoll = bcoll;
			b.frameRenderers = new[] { Kit.Renderer<SpriteRenderer>("Frame", b) };
			b.movieIconRenderer = Kit.Renderer<SpriteRenderer>("MovieIcon", b);
			return (BaseButton)b;
		});
	}

	// The controls screen: seven piano keys showing their letters.
	static void Controls(ControlsMenu controls)
	{
		controls.menuPiano = Kit.Obj("menuPiano", controls);
		controls.text = Kit.Text("text", controls, "Click a key, then type its letter").transform;
		controls.pianoText = Kit.Obj("pianoText", controls).transform;
		controls.corner = Kit.Obj("corner", controls).transform;
		controls.cam3d = GameObject.Find("PianoCamera").camera;
		controls.keys = Kit.Array(7, i =>
		{
			GameObject go = Kit.Obj("keys_" + i, controls.menuPiano);
			go.transform.position = Kit.NextCell();
			var key = new ControlsMenu.Key
			{
				BroadcastCollider = Kit.Clickable(go),
				charText = Kit.Text("Letter", go.transform),
				animation = Kit.Anim(go, Kit.Clip("Press", 0.1f)),
				blurAnimation = Kit.Anim(Kit.Obj("Blur", go), Kit.Clip("BlurOn", 0.2f), Kit.Clip("BlurOff", 0.2f))
			};
			return key;
		});
	}

	static void Help()
	{
		Kit.NewScene();
		Kit.MainCamera();
		HelpMenu help = Kit.Add<HelpMenu>("HelpMenu");
		help.BackButton = Labelled("BackButton", help, help, "OnBackButtonPressed", "Back");
		help.bounsGfx = Kit.Array(3, i => Kit.Renderer<SpriteRenderer>("bounsGfx_" + (HelpMenu.BonusGfxLang)i, help).gameObject);
		help.plansze = Kit.Array(2, i => Kit.Renderer<SpriteRenderer>("plansze_" + i, help).gameObject);
		GameHelpScreen screen = Kit.Add<GameHelpScreen>("GameHelpScreen", help);
		screen.helpItems = Kit.Array(8, i =>
		{
			string name = ((GameHelpScreen.HelpTtem)i).ToString();
			BroadcastCollider source = Kit.Button<BroadcastCollider>("helpItems_" + i, screen);
			Kit.Text("Label", source, name);
			GameHelpItem item = Kit.Add<GameHelpItem>(name + "Help", screen);
			item.sourceBColl = source;
			// The piano's help speaks of the keyboard in a desktop scene.
			Kit.Text("Text", item, name + " help", name + "Help", i == 0 && Platform.Current.IsPlatform(GamePlatform.Standalone));
			item.closeBColl = Kit.Button<BroadcastCollider>(name + "CloseButton", item);
			return item;
		});
	}

	static void Credits()
	{
		Kit.NewScene();
		Kit.MainCamera();
		CreditsMenu credits = Kit.Add<CreditsMenu>("CreditsMenu");
		credits.BackButton = Labelled("BackButton", credits, credits, "OnBackButtonPressed", "Back");
		Kit.Text("CreditsText", credits, "Credits");
	}
}
