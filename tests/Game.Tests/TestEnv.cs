using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestEnv.RemoveFolder]

/// <summary>Each test starts on an empty engine with a new profile file, in English and metres.</summary>
static class TestEnv
{
	static string folder;

	/// <summary>Removes the test's profile folder when the test ends.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class RemoveFolder : BeforeAfterTestAttribute
	{
		public override void After(MethodInfo test)
		{
			if (folder != null && Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	public static string Fresh()
	{
		folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		string path = Path.Combine(folder, "playerprefs");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", path);
		Engine.Reset();
		UnityEngine.Random.generator = new System.Random(7);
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

	/// <summary>Scene 2 after the camera has moved in, then a throw; the default one is fast.</summary>
	public static void Throw(string drag = "drag 512 201 1000 700 0.1")
	{
		Do("wait 2", drag);
	}

	/// <summary>Runs the game until the round has ended.</summary>
	public static void UntilLanded()
	{
		for (int i = 0; i < 120 && CowScript.Stat != COWSTAT.LAND; i++) Do("wait 0.5");
		Assert.Equal(COWSTAT.LAND, CowScript.Stat);
	}

	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands)
		{
			output += Program.Run(c);
			Assert.DoesNotContain("exception:", output + string.Join("\n", Engine.Log));
		}
		return output;
	}
}
