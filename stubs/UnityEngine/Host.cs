// Part of the engine stand-in: the host's side of the engine (scene table, frame loop, device input).
// The start fills Scenes (scene name -> code that makes that scene's root objects) and DataPath, loads the first
// scene with Application.LoadLevel and calls RunFrame/RunFrames. A frame: scene loads due, Start, Update, the
// animation clips' events due, coroutines, LateUpdate, end-of-frame coroutines, then the destroys that are due.
// Tap(go) holds a touch on go for two frames (down, held) and lifts it on the third; Drag(go, to) holds it over to on
// the second frame and lifts it there; Hold(go, n) keeps it down n frames (a long press); PressBack holds Escape one frame.
// CreatePlaceholder/FillPlaceholders make blank objects where the scene or a prefab would have held one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static string DataPath = ".";
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static int Frame;
		public static bool QuitRequested;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_Destroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
		internal static readonly List<Animation> s_Animations = new List<Animation>();	// playing clips with events
		internal static bool s_InEndOfFrame;
		static bool s_Building;

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static bool Building { get { return s_Building; } }

		public static IEnumerable<GameObject> RootObjects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && !go.m_IsAsset && go.m_Transform.m_Parent == null) yield return go;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }

		public static void RunFrame()
		{
			Frame++;
			LoadScenes();
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						started = true;
						mb.SendMsg("Start");
					}
			}
			Send("Update");
			foreach (Animation a in s_Animations.ToArray())
				if (a.m_Destroyed || !a.isPlaying) s_Animations.Remove(a);
			Coroutine.RunPhase(false);
			Send("LateUpdate");
			s_InEndOfFrame = true;
			Coroutine.RunPhase(true);
			s_InEndOfFrame = false;
			foreach (var d in s_Destroy.ToArray())
				if (d.Value <= Time.time + 0.0001f) { s_Destroy.Remove(d); d.Key.DestroyNow(); }
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		static void Send(string msg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed) mb.SendMsg(msg);
		}

		static void LoadScenes()
		{
			while (s_Loads.Count > 0 && s_Loads[0].allowSceneActivation)
			{
				AsyncOperation op = s_Loads[0];
				s_Loads.RemoveAt(0);
				if (!op.m_Additive)
					foreach (GameObject go in RootObjects())
						if (!go.m_DontDestroyOnLoad) go.DestroyNow();
				Action build;
				if (Scenes.TryGetValue(op.m_Scene, out build)) BuildScene(op.m_Scene, build);
				else Debug.LogError("Level '" + op.m_Scene + "' couldn't be loaded because it has not been added to the build settings.");
				op.m_Done = true;
			}
		}

		// Objects made by the scene's code get Awake/OnEnable once all of them exist, as in a loaded scene.
		static void BuildScene(string name, Action build)
		{
			int first = s_Objects.Count;
			s_Building = true;
			try { build(); }
			catch (Exception ex) { Debug.LogException(ex); }
			finally { s_Building = false; }
			foreach (GameObject go in s_Objects.GetRange(first, s_Objects.Count - first))
				go.Activate();
			Console.Error.WriteLine("[frame " + Frame + "] scene loaded: " + name);
		}

		// ---- device ----
		internal static GameObject s_TapObject;
		internal static int s_TapFrame = -10;
		internal static int s_BackFrame = -10;

		internal static GameObject s_DragTo;
		internal static int s_HoldFrames = 2;
		internal static bool Touching { get { return Frame >= s_TapFrame && Frame < s_TapFrame + s_HoldFrames; } }
		// The object under the finger: on a drag the frames after the first are over the drop target.
		internal static GameObject TouchedObject { get { return Frame > s_TapFrame && s_DragTo != null ? s_DragTo : s_TapObject; } }

		public static void Tap(GameObject go) { Drag(go, null); }

		// A long press: the touch is held on go for the given frames and lifted on the next.
		public static void Hold(GameObject go, int frames)
		{
			Drag(go, null);
			s_HoldFrames = Math.Max(2, frames);
		}

		// Touches down on go, moves the held touch onto to, and lifts it there on the third frame.
		public static void Drag(GameObject go, GameObject to)
		{
			if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
			if (to != null && to.GetComponent<Collider>() == null) to.AddComponent<BoxCollider>();
			s_TapObject = go;
			s_DragTo = to;
			s_TapFrame = Frame + 1;
			s_HoldFrames = 2;
		}

		public static void PressBack() { s_BackFrame = Frame + 1; }

		// ---- placeholders ----
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Placeholder = true;
			return go;
		}

		public static bool IsPlaceholder(GameObject go) { return go != null && go.m_Placeholder; }

		// Sets each null GameObject/Transform/Component (and blank texture/material/clip) field that the
		// engine would serialize to a blank placeholder child of c's object, named after the field.
		public static void FillPlaceholders(Component c)
		{
			if (s_FillDepth > 2) return;
			s_FillDepth++;
			try { Fill(c); }
			finally { s_FillDepth--; }
		}

		static int s_FillDepth;

		static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.IsDefined(typeof(HideInInspector), false)) continue;	// set by code, not in the scene
					if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) as Object != null) continue;
					Type ft = f.FieldType;
					object v;
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
						if (ft != typeof(GameObject) && GameObject.Concrete(ft) == null) continue;
						GameObject go = CreatePlaceholder(f.Name);
						go.m_Template = ft == typeof(GameObject);
						go.transform.SetParent(c.transform, false);
						v = ft == typeof(GameObject) ? go : (object)go.GetComponent(ft);
					}
					else if (ft == typeof(Object)) continue;
					else v = Resources.Blank(ft, f.Name, false);
					if (v != null) f.SetValue(c, v);
				}
		}

		// Back to a fresh engine (no objects, frame 0), for a new run in the same process.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) go.DestroyNow();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Destroy.Clear();
			s_Loads.Clear();
			s_Animations.Clear();
			Coroutine.StopWhere(c => true);
			Resources.s_Cache.Clear();
			Caching.s_Cached.Clear();
			PlayerPrefs.s_Path = null;
			Random.s_Random = new System.Random(0);
			Frame = 0;
			QuitRequested = false;
			s_TapFrame = s_BackFrame = -10;
			s_TapObject = s_DragTo = null;
			s_HoldFrames = 2;
		}
	}
}
