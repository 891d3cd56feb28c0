// Stand-in for the Unity player: small helpers that make the objects of the scenes the Player
// builds in code (the game's scene files are not part of its source). Art is left blank.
using System.Collections.Generic;
using UnityEngine;

static class Kit
{
	const int Columns = 15;
	static int s_Slot;

	// Every scene starts laying its clickable objects out from the first cell again.
	public static void NewScene()
	{
		s_Slot = 0;
	}

	// The next free cell of a 15 x 8 grid in front of the main camera, so clicks never overlap.
	public static Vector3 NextCell()
	{
		int slot = s_Slot++;
		return new Vector3(-7f + slot % Columns, 3.5f - slot / Columns % 8, 0f);
	}

	public static GameObject Obj(string name, Component parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		return Obj(name, parent != null ? parent.transform : null, active);
	}

	public static T Add<T>(string name, Component parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// An orthographic camera with the TraceCollider that turns clicks into BroadcastCollider input.
	public static Camera MainCamera(string name = "MainCamera", string tag = "MainCamera")
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(0f, 0f, -10f);
		var cam = go.AddComponent<Camera>();
		var trace = go.AddComponent<TraceCollider>();
		trace.cameras = new[] { new CameraData { camera = cam, layerData = new[] { new LayerData { layerMask = ~0 } } } };
		go.AddComponent<AudioListener>();
		return cam;
	}

	public static BroadcastCollider Clickable(GameObject go)
	{
		go.AddComponent<BoxCollider>();
		return go.AddComponent<BroadcastCollider>();
	}

	// A button in the next free cell: collider, BroadcastCollider, the button script, and an
	// InvokeButton calling method on target when one is given.
	public static T Button<T>(string name, Component parent, MonoBehaviour target = null, string method = null) where T : Component
	{
		GameObject go = Obj(name, parent);
		go.transform.position = NextCell();
		Clickable(go);
		T button = go.GetComponent<T>() ?? go.AddComponent<T>();
		if (target != null)
			Invoke(go, target, method);
		return button;
	}

	public static PushButton Button(string name, Component parent, MonoBehaviour target = null, string method = null)
	{
		return Button<PushButton>(name, parent, target, method);
	}

	public static InvokeButton Invoke(GameObject go, MonoBehaviour target, string method)
	{
		var invoke = go.AddComponent<InvokeButton>();
		invoke.Target = target;
		invoke.MethodToInvoke = method;
		return invoke;
	}

	// With platformOverride the text holds a PlatformDependantOverride, which wakes first and adds
	// the desktop's suffix to the id before the text looks its message up.
	public static SpriteText Text(string name, Component parent, string text = "", string localizedId = null, bool platformOverride = false)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		if (platformOverride)
			go.AddComponent<PlatformDependantOverride>();
		SpriteText st = go.AddComponent<SpriteText>();
		st.Text = text;
		st.localizedId = localizedId;
		return st;
	}

	public static T Renderer<T>(string name, Component parent, bool active = true) where T : Renderer
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
			anim.AddClip(clip, clip.name);
		return anim;
	}

	public static AnimationClip Clip(string name, float length, WrapMode mode = WrapMode.Once, params AnimationEvent[] events)
	{
		var clip = new AnimationClip(name, length, mode);
		foreach (AnimationEvent e in events)
			clip.AddEvent(e);
		return clip;
	}

	public static AnimationEvent Event(float time, string function, int intParameter = 0, float floatParameter = 0f)
	{
		return new AnimationEvent { time = time, functionName = function, intParameter = intParameter, floatParameter = floatParameter };
	}

	public static T[] Array<T>(int count, System.Func<int, T> make)
	{
		var list = new List<T>();
		for (int i = 0; i < count; i++)
			list.Add(make(i));
		return list.ToArray();
	}
}
