// Stand-in for the Unity engine: audio. Sources keep their state; a clip that plays is written to the
// log as "sound: <object> <clip>" unless the listener is paused, and it plays for the clip's length.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float seconds = 1f;
		internal float length { get { return seconds; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		[NonSerialized] float startedAt = -1f;

		public bool isPlaying { get { return clip != null && startedAt >= 0f && Time.time - startedAt < clip.length / Math.Abs(pitch); } }

		public void Play() { startedAt = Time.time; Sound(clip); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { Sound(oneShot); }

		void Sound(AudioClip c)
		{
			if (c != null && !AudioListener.pause) Engine.Log.Add("sound: " + name + " " + c.name);
		}
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}
}
