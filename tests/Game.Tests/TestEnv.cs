using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with a new profile file, in English and metres.</summary>
static class TestEnv
{
	public static string Fresh()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "playerprefs");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", path);
		Engine.Reset();
		Localize.Start();
		Localize.language = LANGUAGE.English;
		Localize.metric = METRIC.meter;
		IntroDialog.fromIntroButton = false;
		TutorialDialog.fromTutorialButton = false;
		return path;
	}

	/// <summary>A new start of the player on a scene, with a fresh profile unless kept.</summary>
	public static void Open(int scene, bool keepProfile = false)
	{
		if (!keepProfile) Fresh();
		Program.Start(scene);
	}

	/// <summary>The first live component of this type on an object with this name.</summary>
	public static T Find<T>(string name) where T : Component
	{
		foreach (T c in Engine.All<T>()) if (c.gameObject.name == name) return c;
		return null;
	}

	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Program.Run(c);
		return output;
	}
}
