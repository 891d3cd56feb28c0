// Stand-in for the Unity player's runtime: the object registry, scenes, prefabs, the message
// calls, coroutines, Invoke and the frame loop. The host program (stubs/Player or a test)
// registers scenes and prefabs, sets the input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<GameObject> s_Prefabs = new List<GameObject>();
		static readonly List<WeakReference<Object>> s_Assets = new List<WeakReference<Object>>();
		static readonly List<GameObject> s_Pending = new List<GameObject>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<AsyncOperation, string>> s_Loads = new List<KeyValuePair<AsyncOperation, string>>();
		static readonly List<string> s_SceneNames = new List<string>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_LoadedPrefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_BuildDepth;
		static bool s_PrefabMode;
		static int s_SceneIndex;

		// Host settings, read by Application, Screen and Resources.
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-player");
		public static string ResourcesPath;
		public static int ScreenWidth = 1280;
		public static int ScreenHeight = 720;

		public static bool QuitRequested { get; internal set; }
		public static int ExceptionCount { get; private set; }
		public static Action<LogType, string> LogHandler = (type, message) => Console.WriteLine(type == LogType.Log ? message : type + ": " + message);

		// What OnGUI drew in the last frame, a line per label, button or field, for the host's look.
		public static readonly List<KeyValuePair<MonoBehaviour, string>> GuiDrawn = new List<KeyValuePair<MonoBehaviour, string>>();
		internal static MonoBehaviour s_GuiOwner;

		public static void RegisterScene(string name, Action build)
		{
			if (!s_Scenes.ContainsKey(name))
				s_SceneNames.Add(name);
			s_Scenes[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_PrefabBuilders[path] = build;
		}

		// Forgets every object, scene and prefab, and sets time and input back to the start.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
				MarkDestroyed(go);
			foreach (GameObject go in s_Prefabs)
				MarkDestroyed(go);
			s_Objects.Clear();
			s_Prefabs.Clear();
			s_Assets.Clear();
			s_Pending.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Loads.Clear();
			s_SceneNames.Clear();
			s_Scenes.Clear();
			s_PrefabBuilders.Clear();
			s_LoadedPrefabs.Clear();
			s_BuildDepth = 0;
			s_PrefabMode = false;
			GuiDrawn.Clear();
			QuitRequested = false;
			ExceptionCount = 0;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Application.Reset();
			AudioListener.volume = 1f;
			Random.InitState(0);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
		}

		internal static void TrackAsset(Object o)
		{
			lock (s_Assets)
			{
				if (s_Assets.Count > 4096)
					s_Assets.RemoveAll(w => !w.TryGetTarget(out _));
				s_Assets.Add(new WeakReference<Object>(o));
			}
		}

		internal static void Register(GameObject go)
		{
			if (s_PrefabMode)
			{
				go.m_IsAsset = true;
				s_Prefabs.Add(go);
				return;
			}
			go.m_Scene = s_SceneIndex;
			s_Objects.Add(go);
			if (s_BuildDepth > 0)
				s_Pending.Add(go);
		}

		internal static List<GameObject> LiveObjects()
		{
			return new List<GameObject>(s_Objects);
		}

		internal static GameObject LoadPrefab(string path)
		{
			if (s_LoadedPrefabs.TryGetValue(path, out GameObject prefab) && prefab)
				return prefab;
			if (!s_PrefabBuilders.TryGetValue(path, out Func<GameObject> build))
				return null;
			bool mode = s_PrefabMode;
			s_PrefabMode = true;
			try
			{
				prefab = build();
			}
			finally
			{
				s_PrefabMode = mode;
			}
			s_LoadedPrefabs[path] = prefab;
			return prefab;
		}

		internal static Object[] FindObjects(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				var gos = new List<GameObject>(s_Objects);
				if (includeInactive)
					gos.AddRange(s_Prefabs);
				foreach (GameObject go in gos)
				{
					if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
						continue;
					if (type == typeof(GameObject))
						found.Add(go);
					else
						foreach (Component c in go.m_Components)
							if (type.IsInstanceOfType(c) && !c.m_Destroyed)
								found.Add(c);
				}
			}
			else if (includeInactive)
			{
				lock (s_Assets)
					foreach (var w in s_Assets)
						if (w.TryGetTarget(out Object o) && type.IsInstanceOfType(o) && !o.m_Destroyed)
							found.Add(o);
			}
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}

		// Objects made between BeginBuild and EndBuild wake together when the outermost build ends,
		// as the objects of a loaded scene or an instantiated prefab do.
		public static void BeginBuild()
		{
			s_BuildDepth++;
		}

		public static void EndBuild()
		{
			if (--s_BuildDepth > 0)
				return;
			var pending = new List<GameObject>(s_Pending);
			s_Pending.Clear();
			foreach (GameObject go in pending)
				foreach (Component c in new List<Component>(go.m_Components))
					Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.m_Destroyed || !c.gameObject.activeInHierarchy)
				return;
			if (c is Animator animator)
				animator.Restart();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			if (s_BuildDepth > 0 || c.gameObject.m_IsAsset)
				return;
			Wake(c);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (s_BuildDepth > 0 || go.m_IsAsset)
				return;
			var gos = new List<GameObject>();
			Collect(go, gos);
			foreach (GameObject g in gos)
			{
				foreach (Component c in new List<Component>(g.m_Components))
				{
					if (active)
					{
						Wake(c);
						continue;
					}
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Awoken && mb.enabled && !mb.m_Destroyed)
						Call(mb, "OnDisable");
					if (mb != null)
						StopCoroutines(mb, null);
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children)
				if (child.gameObject.m_ActiveSelf)
					Collect(child.gameObject, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || s_BuildDepth > 0 || !mb.gameObject.activeInHierarchy)
				return;
			Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			lock (s_Methods)
			{
				if (s_Methods.TryGetValue(key, out MethodInfo cached))
					return cached;
				MethodInfo found = null;
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters))
						{
							found = m;
							break;
						}
				s_Methods[key] = found;
				return found;
			}
		}

		// Calls a message on one script if it has it; an IEnumerator Start runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
			if (m == null)
				return false;
			object result = Invoke(mb, m, args);
			if (result is IEnumerator routine)
				StartCoroutine(mb, routine, message);
			return true;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			ExceptionCount++;
			Log(LogType.Exception, e.ToString());
		}

		internal static void Log(LogType type, string message)
		{
			LogHandler?.Invoke(type, message);
		}

		// Sends a message to every script on the object, as SendMessage and animation events do.
		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool received = false;
			// Scripts on inactive objects still receive the message here; Unity does not send
			// messages to inactive objects.
			foreach (Component c in new List<Component>(go.m_Components))
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(mb.GetType(), name, -1);
				if (m == null)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? new object[0] : new[] { Argument(ps[0].ParameterType, value) };
				received = true;
				object result = Invoke(mb, m, args);
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine, name);
			}
			if (!received)
				Debug.LogError("SendMessage " + name + " has no receiver!", go);
		}

		static object Argument(Type type, object value)
		{
			AnimationEvent e = value as AnimationEvent;
			if (e == null || type == typeof(AnimationEvent))
				return value;
			if (type == typeof(int))
				return e.intParameter;
			if (type == typeof(float))
				return e.floatParameter;
			if (type == typeof(string))
				return e.stringParameter;
			if (type.IsEnum)
				return Enum.ToObject(type, e.intParameter);
			return e.objectReferenceParameter;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			s_Coroutines.Add(c);
			StepCoroutine(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.owner == (object)owner && (name == null || c.name == name))
					c.done = true;
		}

		static void StepCoroutine(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.resumeTime = -1f;
			c.waitFor = null;
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				s_Coroutines.Remove(c);
				return;
			}
			object current = c.routine.Current;
			// Any other yielded value resumes on the next frame's coroutine pass; in Unity,
			// WaitForFixedUpdate and WaitForEndOfFrame resume at those points of the frame.
			if (current is WaitForSeconds wait)
				c.resumeTime = Time.time + wait.m_Seconds;
			else if (current is AsyncOperation || current is Coroutine)
				c.waitFor = current;
		}

		static bool Waiting(Coroutine c)
		{
			if (c.resumeTime >= 0f)
				return Time.time < c.resumeTime;
			if (c.waitFor is AsyncOperation op)
				return !op.isDone;
			if (c.waitFor is Coroutine inner)
				return !inner.done;
			return false;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			s_Invokes.Add(new InvokeCall { owner = owner, name = name, time = Time.time + delay });
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					ActivationChanged(go, false);
				DestroyHierarchy(go);
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				// A Transform is removed like any other component here; Unity refuses to destroy a
				// Transform and logs an error.
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "OnDisable");
				if (mb != null && mb.m_Awoken)
					Call(mb, "OnDestroy");
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DestroyHierarchy(GameObject go)
		{
			foreach (Transform child in new List<Transform>(go.transform.m_Children))
				DestroyHierarchy(child.gameObject);
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
					Call(mb, "OnDestroy");
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			var op = new AsyncOperation();
			if (!s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			s_Loads.Add(new KeyValuePair<AsyncOperation, string>(op, (additive ? "+" : "") + name));
			return op;
		}

		static void LoadScene(string request, AsyncOperation op, bool first = false)
		{
			bool additive = request.StartsWith("+");
			string name = additive ? request.Substring(1) : request;
			int index = s_SceneNames.IndexOf(name);
			if (!additive)
			{
				foreach (GameObject go in new List<GameObject>(s_Objects))
					if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy)
						DestroyNow(go);
				Application.s_LoadedLevel = index;
				Application.s_LoadedLevelName = name;
				Time.s_LevelLoadTime = Time.time;
			}
			s_SceneIndex = index;
			BeginBuild();
			try
			{
				s_Scenes[name]();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				EndBuild();
			}
			if (!additive && !first)
				Broadcast("OnLevelWasLoaded", index);
			op.isDone = true;
		}

		// Loads the first scene at once, as the player does at start.
		public static void LoadFirstScene(string name)
		{
			LoadScene(name, new AsyncOperation(), true);
		}

		// Calls a message on every active script, as the player does for OnApplicationPause.
		public static void Broadcast(string message, params object[] args)
		{
			foreach (GameObject go in LiveObjects())
				foreach (Component c in new List<Component>(go.m_Components))
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && go.activeInHierarchy)
						Call(mb, message, args);
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is MonoBehaviour mb && mb.enabled && mb.m_Awoken && !mb.m_Destroyed)
							list.Add(mb);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, message);
		}

		// One frame of the player loop.
		public static void Step()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in Running())
				if (!mb.m_Started && mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}
			// FixedUpdate runs exactly once per Step here; Unity calls it zero, one or several
			// times per frame, depending on the fixed timestep.
			Each("FixedUpdate");
			Each("Update");

			foreach (Coroutine c in new List<Coroutine>(s_Coroutines))
			{
				if (c.done)
				{
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.owner.m_Destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.lastFrame != Time.frameCount && !Waiting(c))
					StepCoroutine(c);
			}

			foreach (InvokeCall call in new List<InvokeCall>(s_Invokes))
			{
				if (call.owner.m_Destroyed)
				{
					s_Invokes.Remove(call);
					continue;
				}
				if (Time.time < call.time)
					continue;
				s_Invokes.Remove(call);
				MethodInfo m = FindMethod(call.owner.GetType(), call.name, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
				else
					Invoke(call.owner, m, new object[0]);
			}

			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in new List<Component>(go.m_Components))
					{
						if (c.m_Destroyed || !go.activeInHierarchy)
							continue;
						if (c is Animation a && a.enabled)
							a.Tick();
						else if (c is Animator an && an.enabled)
							an.Tick();
						else if (c is AudioSource s)
							s.Tick();
					}

			Each("LateUpdate");

			GuiDrawn.Clear();
			// OnGUI is called once per frame here; Unity calls it several times per frame, once
			// for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Running())
			{
				if (FindMethod(mb.GetType(), "OnGUI", 0) == null || mb.m_Destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy)
					continue;
				s_GuiOwner = mb;
				Call(mb, "OnGUI");
			}
			s_GuiOwner = null;
			GUI.EndFrame();

			foreach (Object obj in new List<Object>(s_DestroyQueue))
				DestroyNow(obj);
			s_DestroyQueue.Clear();

			while (s_Loads.Count > 0)
			{
				var load = s_Loads[0];
				s_Loads.RemoveAt(0);
				LoadScene(load.Value, load.Key);
			}
			Input.EndFrame();
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			QuitRequested = true;
		}

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public float time;
		}
	}
}
