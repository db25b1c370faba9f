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
		return path;
	}
}
