// Stand-in for the Unity engine: application, scenes, time, log, resources, saved preferences and
// the two Android Java plugins that the game names (an ad banner that keeps and logs its state, and
// the country settings, answered from this machine's region).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English, Spanish, Unknown }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string l = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				// Only Spanish and English are told apart, and any other language gives Unknown.
				// Unity reports each language by its own SystemLanguage value.
				return l == "es" ? SystemLanguage.Spanish : l == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(int index) { Engine.RequestLoad(index, false); }
		public static void LoadLevelAdditive(int index) { Engine.RequestLoad(index, true); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return Engine.asyncLoad = new AsyncOperation { level = index };
		}

		/// <summary>
		/// Nothing is opened: the address only goes to the log, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Log.Add("url: " + url); }

		public static void Quit()
		{
			Engine.Log.Add("quit");
			// Unity's Quit ends the application; this stub only logs and sets the flag.
			Engine.QuitRequested = true;
		}
	}

	/// <summary>A scene loading in the background: its progress rises over a second, then it opens.</summary>
	public class AsyncOperation
	{
		internal int level;
		/// <summary>
		/// Each load takes this fixed second whatever the scene holds, while Unity's progress
		/// follows the real loading work.
		/// </summary>
		internal const float Seconds = 1f;
		public float progress;
		public bool isDone { get { return progress >= 1f; } }

		internal bool Advance(float dt)
		{
			progress = Math.Min(1f, progress + dt / Seconds);
			return isDone;
		}
	}

	public static class Time
	{
		internal static float frameTime, fixedTime;
		internal static bool inFixedStep;
		internal const float frameDelta = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get { return inFixedStep ? fixedTime : frameTime; } }
		/// <summary>
		/// Neither this nor time is scaled by timeScale, which is stored and never read here. In
		/// Unity, deltaTime and time are scaled by it.
		/// </summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add("log: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			return assets.TryGetValue(path, out o) ? o : null;
		}

		/// <summary>
		/// Nothing is unloaded, and the returned operation is already done, unlike Unity, which
		/// frees unreferenced assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f }; }
	}

	/// <summary>Kept in a file: PLAYERPREFS_FILE, or ~/.unity-player/playerprefs by default.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (!string.IsNullOrEmpty(p)) return p;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-player", "playerprefs");
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] f = line.Split('\t');
					if (f.Length < 3) continue;
					if (f[0] == "i") values[f[1]] = int.Parse(f[2], CultureInfo.InvariantCulture);
					else if (f[0] == "f") values[f[1]] = float.Parse(f[2], CultureInfo.InvariantCulture);
					else values[f[1]] = f[2];
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(type + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, lines);
		}
	}

	/// <summary>The game's Java plugins, answered here by class name.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		internal static bool bannerVisible;

		/// <summary>
		/// No Java object is made and the arguments are ignored, unlike Unity, which creates an
		/// instance of the named Java class.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			if (!className.EndsWith(".AdMob")) return;
			if (methodName == "setupAdMob") { bannerVisible = true; Engine.Log.Add("ad banner: shown, size " + args[0] + ", anchor " + args[1]); }
			else if (methodName == "showAdView") { bannerVisible = true; Engine.Log.Add("ad banner: shown"); }
			else if (methodName == "hideAdView") { bannerVisible = false; Engine.Log.Add("ad banner: hidden"); }
			else if (methodName == "destroy") { bannerVisible = false; Engine.Log.Add("ad banner: removed"); }
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object r = null;
			if (methodName == "isAdVisible") r = bannerVisible;
			else if (methodName == "getUnits") r = RegionInfo.CurrentRegion.IsMetric ? 0 : 1;
			else if (methodName == "getCurrency") r = RegionInfo.CurrentRegion.ISOCurrencySymbol == "EUR" ? 0 : 1;
			return (T)r;
		}

		public void Dispose() { }
	}
}
