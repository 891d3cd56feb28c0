// Stand-in for the Unity player: the movie scenes (intros, finishers, outros, versus, globe),
// each a few blank takes played by CutsceneController, with subtitles and the movie buttons.
using UnityEngine;

static class MovieScenes
{
	public const float TakeLength = 1.5f;

	public static void Register(string name, bool finisher)
	{
		Host.RegisterScene(name, () => Movie(name, finisher, name == "Versus" || name == "Globus" ? 2 : 3));
	}

	// A finisher is loaded over its level and started by CutsceneLoader; the others start themselves.
	static void Movie(string name, bool finisher, int takeCount)
	{
		Camera main = null;
		if (!finisher)
		{
			Kit.NewScene();
			main = Kit.MainCamera();
		}
		CutsceneController ctrl = Kit.Add<CutsceneController>("CutsceneController");
		ctrl.autoStart = !finisher;
		ctrl.subtitleFileName = name;
		ctrl.gameObject.AddComponent<AudioSource>().clip = new AudioClip(name, takeCount * TakeLength);
		ctrl.takes = Kit.Array(takeCount, i =>
		{
			GameObject root = Kit.Obj(name + "_Take_" + i, ctrl);
			Renderer shot = Kit.Renderer<MeshRenderer>("Shot", root.transform);
			shot.sharedMaterial = new Material { name = "Take_" + i };
			Camera cam = Kit.Add<Camera>("TakeCamera", root);
			Animator anim = Kit.Add<Animator>("Animator", root);
			string state = "Take_" + i;
			anim.AddState(state, TakeLength, null, "End");
			anim.AddState("End", 1f, "End");
			TakeEventReceiver receiver = anim.gameObject.AddComponent<TakeEventReceiver>();
			receiver.anim = anim;
			receiver.animHash = Animator.StringToHash(state);
			receiver.endHash = Animator.StringToHash("End");
			return new Take(root, anim, state, TakeLength, receiver, cam, new[] { shot.sharedMaterial });
		});
		ctrl.subtitles = Subtitles(ctrl, main);
		if (name == "Globus")
			Globe(ctrl.takes[0]);
	}

	// The globe: pins that face the camera, and the route a flight draws behind it.
	static void Globe(Take take)
	{
		take.cam.transform.rotation = Quaternion.Euler(20f, 30f, 0f);
		LookAtGlobeCamera pins = Kit.Add<LookAtGlobeCamera>("Pins", take.root);
		pins.cam = take.cam.transform;
		pins.objectArray = Kit.Array(2, i => Kit.Renderer<SpriteRenderer>("Pin_" + i, pins).transform);
		LRend route = Kit.Add<LRend>("Route", take.root);
		route.lookAtObj = Kit.Obj("Globe", take.root).transform;
		route.example = Kit.Renderer<MeshRenderer>("Segment", Kit.Obj("Templates", take.root, false).transform).gameObject;
		route.lineSegmentContainer = Kit.Obj("RouteSegments", take.root);
		route.gameObject.AddComponent<Flight>().velocity = new Vector3(0.4f, 0.2f, 0f);
	}

	static Subtitles Subtitles(CutsceneController ctrl, Camera cam)
	{
		Subtitles subs = Kit.Add<Subtitles>("Subtitles");
		subs.cam = cam;
		subs.touchBkg = Kit.Clickable(Kit.Obj("touchBkg", subs));
		subs.touchBkg.transform.position = new Vector3(0f, 0f, 5f);
		subs.touchBkg.transform.localScale = new Vector3(20f, 12f, 1f);
		subs.movieUIs = Kit.Array(2, i =>
		{
			BaseMovieUI ui = Kit.Add<BaseMovieUI>("MovieUI_" + i, subs);
			ui.VisibleY = 0f;
			Kit.Button("SkipButton", ui, ui, "SkipButtonAction");
			Kit.Button("SubtitlesButton", ui, ui, "ToggleSubtitleButtonAction");
			ui.checkButton = Kit.Renderer<SpriteRenderer>("SubtitlesCheck", ui);
			ui.backgroundRenderers = new Renderer[] { Kit.Renderer<MeshRenderer>("Background", ui) };
			ui.fontRenderers = new Renderer[] { Kit.Text("Caption", ui, "Skip / Subtitles").renderer };
			return ui;
		});
		return subs;
	}
}

// Stands in for the globe take's animation of the flight: it starts the route's line and moves.
class Flight : MonoBehaviour
{
	public Vector3 velocity;

	void Start()
	{
		SendMessage("StartLine");
	}

	void Update()
	{
		transform.position += velocity * Time.deltaTime;
	}
}
