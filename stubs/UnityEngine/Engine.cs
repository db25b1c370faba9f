// Stand-in for the Unity engine: the frame loop and the scenes, driven by the stand-in player.
// Awake when created (after a scene is built, for the scene's objects), Start before the first
// Update, FixedUpdate every Time.fixedDeltaTime with the physics step after it, Update, coroutines,
// animations, then the destroys and the scene loads asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static readonly List<string> Log = new List<string>();
		internal static Action<int> SceneBuilder = delegate { };
		internal static bool QuitRequested;
		internal static List<int> OpenScenes = new List<int>();

		static bool loading;
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static int pendingLevel = -1;
		static bool pendingAdditive;
		internal static AsyncOperation asyncLoad;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Takes a built object out of the scene: a prefab, never awakened nor updated.</summary>
		internal static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) MakeAsset(c.gameObject);
		}

		internal static void Added(Component c)
		{
			if (!loading && c is MonoBehaviour && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awake((MonoBehaviour)c);
		}

		internal static void Instantiated(GameObject root)
		{
			if (!loading) AwakeTree(root.transform);
		}

		internal static void Activated(GameObject go)
		{
			if (!loading && !go.isAsset) AwakeTree(go.transform);
		}

		static void AwakeTree(Transform t)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components.ToArray()) if (c is MonoBehaviour) Awake((MonoBehaviour)c);
			foreach (Transform child in t.children.ToArray()) AwakeTree(child);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		/// <summary>Calls a script's method by name, private ones too, as the engine's messages do.</summary>
		internal static void Send(MonoBehaviour mb, string method, params object[] args)
		{
			Type type = mb.GetType();
			string key = type.FullName + ":" + method + ":" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == method && (c.GetParameters().Length == args.Length || c.GetParameters().Length == 0)) { m = c; break; }
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				Log.Add("exception: " + inner.GetType().Name + ": " + inner.Message + " in " + type.Name + "." + method + "\n" + inner.StackTrace);
			}
		}

		/// <summary>Sends a message to every script on the object.</summary>
		internal static void SendMessage(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled) Send((MonoBehaviour)c, method, args);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Call(string method, bool needStarted)
		{
			foreach (MonoBehaviour mb in Live())
				if (!mb.destroyed && (mb.started || !needStarted) && mb.gameObject.activeInHierarchy) Send(mb, method);
		}

		internal static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add((T)c);
			return list;
		}

		/// <summary>Runs one frame of Time.fixedDeltaTime.</summary>
		internal static void Frame()
		{
			// Every frame lasts a fixed 0.02 seconds of game time, while Unity's frames last as
			// long as the device takes.
			Time.frameTime += Time.frameDelta;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			// Fixed steps run even when Time.timeScale is 0, whereas Unity then stops calling
			// FixedUpdate.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.frameTime + 0.0001f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Call("FixedUpdate", true);
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			// No LateUpdate is sent after Update in this frame, which Unity does.
			Call("Update", true);
			foreach (Coroutine co in coroutines.ToArray()) Resume(co);
			foreach (Animation a in All<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			if (asyncLoad != null && asyncLoad.Advance(Time.deltaTime)) { pendingLevel = asyncLoad.level; pendingAdditive = false; asyncLoad = null; }
			Input.EndFrame();
			EndFrame();
		}

		static void EndFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time + 0.0001f) { destroys.Remove(d); Kill(d.Key); }
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level, pendingAdditive);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (!Object.Dead(obj)) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void Kill(Object obj)
		{
			if (Object.Dead(obj)) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				obj.destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			foreach (Transform c in go.transform.children.ToArray()) Kill(c.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		internal static void RequestLoad(int level, bool additive)
		{
			pendingLevel = level;
			pendingAdditive = additive;
		}

		/// <summary>Builds a scene with the player's builder, then awakens its objects in order.</summary>
		internal static void LoadScene(int level, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Kill(go);
				objects.Clear();
				coroutines.Clear();
				destroys.Clear();
				asyncLoad = null;
				OpenScenes.Clear();
				Application.loadedLevel = level;
			}
			OpenScenes.Add(level);
			Log.Add("scene: " + level + (additive ? " (additive)" : ""));
			int first = objects.Count;
			loading = true;
			try { SceneBuilder(level); }
			finally { loading = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.transform.parent == null) AwakeTree(go.transform);
			foreach (MonoBehaviour mb in Live()) Send(mb, "OnLevelWasLoaded", level);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			// Whatever the routine yields is ignored, so each yield waits one frame. In Unity, a
			// WaitForSeconds or a yielded coroutine holds the routine until it ends.
			if (Object.Dead(co.owner) || !co.routine.MoveNext()) coroutines.Remove(co);
		}

		/// <summary>Clears every object and the frame state, as a new start of the player does.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear(); destroys.Clear(); coroutines.Clear(); Log.Clear(); OpenScenes.Clear();
			pendingLevel = -1; asyncLoad = null; QuitRequested = false;
			Time.frameTime = Time.fixedTime = 0f;
			Input.Reset();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			AudioListener.pause = false; AudioListener.volume = 1f;
			PlayerPrefs.Reload();
		}
	}
}
