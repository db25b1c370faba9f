// Stand-in for the Unity engine: the legacy Animation component with clips built in code. Curves are
// bound by a path relative to the animated object: Transform local position, scale and rotation,
// Material colour and texture offset, a renderer's m_Enabled, and float fields of scripts. Events
// call a method by name on the animated object's scripts. A clip lasts as long as its last key.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
	}

	public class AnimationCurve
	{
		internal Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd > timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			Keyframe a = new Keyframe(timeStart, valueStart), b = new Keyframe(timeEnd, valueEnd);
			a.inTangent = a.outTangent = b.inTangent = b.outTangent = slope;
			return new AnimationCurve(a, b);
		}

		/// <summary>Hermite between keys; an infinite tangent holds the earlier key's value.</summary>
		internal float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe k0 = keys[i], k1 = keys[i + 1];
				if (time >= k1.time) continue;
				if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
				float dt = k1.time - k0.time, t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * k0.outTangent * dt
					+ (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationEvent
	{
		/// <summary>
		/// Unity's AnimationEvent also carries a float, int, string and object parameter for the
		/// called function; this stub keeps only the time and the name, and Advance sends the
		/// message with no argument.
		/// </summary>
		public float time;
		public string functionName;
	}

	public sealed class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path, property;
			public Type type;
			public AnimationCurve curve;
		}

		internal readonly List<Binding> bindings = new List<Binding>();
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		internal float minLength;

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		internal float length
		{
			get
			{
				float l = minLength;
				foreach (Binding b in bindings) foreach (Keyframe k in b.curve.keys) l = Math.Max(l, k.time);
				foreach (AnimationEvent e in events) l = Math.Max(l, e.time);
				return l;
			}
		}

		/// <summary>Writes every curve's value at this time into the objects under root.</summary>
		internal void Sample(Transform root, float time)
		{
			HashSet<Transform> turned = new HashSet<Transform>();
			foreach (Binding b in bindings)
			{
				Transform t = b.path.Length == 0 ? root : root.Find(b.path);
				if (t == null) continue;
				float v = b.curve.Evaluate(time);
				string[] part = b.property.Split('.');
				string axis = part[part.Length - 1];
				if (b.type == typeof(Transform))
				{
					if (part[0] == "localPosition") t.localPosition = With(t.localPosition, axis, v);
					else if (part[0] == "localScale") t.localScale = With(t.localScale, axis, v);
					else if (part[0] == "localRotation")
					{
						Quaternion q = t.localRotation;
						if (axis == "x") q.x = v; else if (axis == "y") q.y = v; else if (axis == "z") q.z = v; else q.w = v;
						t.localRotation = q;
						turned.Add(t);
					}
				}
				else if (b.type == typeof(Material))
				{
					Renderer r = t.gameObject.renderer;
					if (r == null) continue;
					Material m = r.material;
					if (part[0] == "_Color")
					{
						Color c = m.color;
						if (axis == "r") c.r = v; else if (axis == "g") c.g = v; else if (axis == "b") c.b = v; else c.a = v;
						m.color = c;
					}
					else if (part[0] == "_MainTex") m.mainTextureOffset = With(m.mainTextureOffset, axis, v);
				}
				else if (typeof(Renderer).IsAssignableFrom(b.type) && b.property == "m_Enabled")
				{
					Renderer r = (Renderer)t.gameObject.GetComponent(b.type);
					if (r != null) r.enabled = v > 0.5f;
				}
				else
				{
					Component c = t.gameObject.GetComponent(b.type);
					FieldInfo f = c == null ? null : b.type.GetField(b.property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null) f.SetValue(c, v);
				}
			}
			foreach (Transform t in turned) t.localRotation = t.localRotation.Normalized();
		}

		static Vector3 With(Vector3 v, string axis, float value)
		{
			if (axis == "x") v.x = value; else if (axis == "y") v.y = value; else v.z = value;
			return v;
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] AnimationClip current;
		[NonSerialized] float time;
		[NonSerialized] bool begun;
		[NonSerialized] Queue<AnimationClip> queued = new Queue<AnimationClip>();

		public bool isPlaying { get { return current != null; } }

		public void AddClip(AnimationClip newClip, string newName)
		{
			newClip.name = newName;
			clips[newName] = newClip;
		}

		public bool Play() { return clip != null && Start(clip); }

		public bool Play(string animationName)
		{
			AnimationClip c;
			if (!clips.TryGetValue(animationName, out c)) return false;
			queued.Clear();
			return Start(c);
		}

		/// <summary>Plays the clip once the current one ends, or at once when none plays.</summary>
		public void PlayQueued(string animationName)
		{
			// Unity's PlayQueued returns the AnimationState it queues; this stub returns nothing.
			AnimationClip c;
			if (!clips.TryGetValue(animationName, out c)) return;
			if (current == null) Start(c);
			else queued.Enqueue(c);
		}

		public void Stop() { current = null; queued.Clear(); }

		bool Start(AnimationClip c)
		{
			current = c; time = 0f; begun = false;
			return true;
		}

		/// <summary>Moves the playing clip on, fires the events it passes, and ends it at its length.</summary>
		internal void Advance(float dt)
		{
			if (current == null) return;
			AnimationClip c = current;
			// There is no wrap mode here: each clip plays once and stops at its length. In Unity,
			// a Loop or PingPong wrap mode keeps the clip running.
			float length = c.length, next = Math.Min(time + dt, length);
			c.Sample(transform, next);
			foreach (AnimationEvent e in c.events.ToArray())
				if ((begun ? e.time > time : e.time >= time) && e.time <= next) Engine.SendMessage(gameObject, e.functionName);
			begun = true;
			time = next;
			if (current == c && time >= length)
			{
				current = null;
				if (queued.Count > 0) Start(queued.Dequeue());
			}
		}
	}
}
