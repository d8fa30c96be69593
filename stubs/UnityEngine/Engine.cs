// Stand-in for the game engine: the frame loop, scenes, time, resources, player prefs and the
// host's hooks (EngineHost), plainly. Not the engine itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static bool building, makingAsset;
		internal static double time, fixedTime;
		internal static object pendingLevel;

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.parent = null;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) mb.SendMessage("OnDestroy"); }
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed) mb.SendMessage(message);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; mb.SendMessage("Start"); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in objects.ToArray().SelectMany(go => go.GetComponents<MonoBehaviour>()).ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (endOfFrame ? co.endOfFrame : co.Ready()) co.Step();
		}

		/// <summary>One frame of 1/60 s: fixed steps with physics, mouse-down, Update, coroutines, end of frame.</summary>
		internal static void Frame()
		{
			// Every frame advances exactly 1/60 s of game time in this stub, unlike Unity, where
			// frame time follows the real clock and the frame rate.
			time += 1.0 / 60;
			StartPending();
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = (float)fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.time = (float)time;
			Time.deltaTime = 1f / 60;
			Input.SendMouseDown();
			StartPending();
			Each("Update");
			WWW.Tick();
			RunCoroutines(false);
			RunCoroutines(true);
			foreach (Object obj in toDestroy.ToArray()) DestroyNow(obj);
			toDestroy.Clear();
			Input.EndFrame();
			if (pendingLevel != null) { object level = pendingLevel; pendingLevel = null; EngineHost.LoadScene(level); }
		}
	}

	/// <summary>The host's part of the engine: scenes, the frame loop, input, assets and prefs.</summary>
	public static class EngineHost
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string prefsFile;
		public static bool quitRequested;
		public static Action<string> print = Console.WriteLine;

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void AddResource(string path, Object asset) { resources[path] = asset; }
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(go => go.activeInHierarchy).ToArray(); } }
		public static float time { get { return (float)Engine.time; } }

		/// <summary>An asset such as a prefab: outside the scene until instantiated.</summary>
		public static GameObject Prefab(string name, Action<GameObject> fill)
		{
			Engine.makingAsset = true;
			var go = new GameObject(name);
			fill(go);
			Engine.makingAsset = false;
			return go;
		}

		public static void SetPlayerPrefsFile(string path)
		{
			prefsFile = path;
			PlayerPrefs.Read();
		}

		/// <summary>Clears every object, scene and asset, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray()) Engine.DestroyNow(go);
			Engine.toDestroy.Clear();
			Engine.pendingLevel = null;
			Engine.time = Engine.fixedTime = 0;
			Time.time = 0;
			scenes.Clear();
			resources.Clear();
			quitRequested = false;
			prefsFile = null;
			PlayerPrefs.DeleteAll();
			Input.ReleaseTouch();
			Input.EndFrame();
			Physics.contacts.Clear();
		}

		/// <summary>Destroys all but the kept objects, builds the scene, then wakes its objects in creation order.</summary>
		public static void LoadScene(object level)
		{
			int index = level is int i ? i : scenes.FindIndex(s => s.Key == (string)level);
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.transform.root.gameObject.keep) Engine.DestroyNow(go);
			Physics.contacts.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			int first = Engine.objects.Count;
			Engine.building = true;
			try { scenes[index].Value(); }
			finally { Engine.building = false; }
			foreach (GameObject go in Engine.objects.Skip(first).ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) c.WakeUp();
		}

		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			double end = Engine.time + seconds - 1e-9;
			while (Engine.time < end && !quitRequested) Engine.Frame();
		}

		public static void Touch(Vector2 position) { Input.Touch(position); }
		public static void ReleaseTouch() { Input.ReleaseTouch(); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum RuntimePlatform { OSXEditor, Android }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// This stub always reports Android, while Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// This stub only prints the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.print("OpenURL: " + url); }
		/// <summary>
		/// This stub prints and sets quitRequested, which ends EngineHost.Run and Program's input
		/// loop; Unity instead shuts the player down and ignores the call in the editor.
		/// </summary>
		public static void Quit() { EngineHost.print("Application.Quit"); EngineHost.quitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 800 by 480 in this stub, unlike Unity, which gives the current
		/// screen or window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { EngineHost.print("Error: " + message); }
		public static void LogException(Exception e)
		{
			string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			EngineHost.print(e.GetType().Name + ": " + e.Message + (at == null ? "" : "\n  " + at));
		}
		/// <summary>
		/// This draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Both Gizmos calls draw nothing in this stub, while Unity draws them in the Scene view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return EngineHost.resources.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return EngineHost.resources.Where(r => r.Key.StartsWith(path + "/") && r.Value is T)
				.OrderBy(r => r.Key, StringComparer.Ordinal).Select(r => (T)r.Value).ToArray();
		}
	}

	/// <summary>Saved settings, kept in the file the host names (one "key\tvalue" a line).</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Read()
		{
			values.Clear();
			if (EngineHost.prefsFile == null || !File.Exists(EngineHost.prefsFile)) return;
			foreach (string line in File.ReadAllLines(EngineHost.prefsFile))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		static void Write()
		{
			if (EngineHost.prefsFile != null) File.WriteAllLines(EngineHost.prefsFile, values.Select(v => v.Key + "\t" + v.Value));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v; int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}
		/// <summary>
		/// Each set and DeleteAll rewrites the prefs file at once in this stub, while Unity writes
		/// prefs to disk only on PlayerPrefs.Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); Write(); }
		public static void SetString(string key, string value) { values[key] = value; Write(); }
		public static void DeleteAll() { values.Clear(); Write(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
