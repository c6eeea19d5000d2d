// Stand-in for the Unity engine's legacy Animation component (UnityEngine): Animation, AnimationState,
// AnimationClip, AnimationEvent. States keep time/speed/weight/layer and play in EngineUpdate; no curves
// are sampled, but clip events are sent with SendMessage when play passes their time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		// The one parameter the receiver gets: the first one set, else none.
		internal object Argument
		{
			get
			{
				if (objectReferenceParameter != null) return objectReferenceParameter;
				if (stringParameter != null) return stringParameter;
				if (floatParameter != 0f) return floatParameter;
				if (intParameter != 0) return intParameter;
				return null;
			}
		}
	}

	/// Host data: a clip's name, length (seconds, default 1), wrap mode and events.
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		internal List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationClip(string name, float length = 1f) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent evt) { eventList.Add(evt); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool fresh;   // just started: events at the start time fire too

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;   // the default clip that Play() plays
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		int begunId;   // the instance that began (a clone starts anew)

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			return null;
		}

		/// The named state; an unknown name gets a blank placeholder clip 1 s long.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null) AddClip(new AnimationClip(name, 1f), name);
				return Find(name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s == null) { s = new AnimationState { name = newName }; states.Add(s); }
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (clip != null) { if (Find(clip.name) == null) AddClip(clip, clip.name); return Play(clip.name, mode); }
			return states.Count > 0 && Play(states[0].name, mode);
		}

		/// Starts the state from its current time (a stopped state was rewound to 0).
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			foreach (AnimationState o in states)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) StopState(o);
			Begin(s, 1f);
			return true;
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			Begin(this[animation], targetWeight);
		}

		void Begin(AnimationState s, float weight)
		{
			if (!s.enabled) s.fresh = true;
			s.enabled = true;
			s.weight = weight;
			begunId = GetInstanceID();
		}

		static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; }

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }

		internal override void EngineUpdate(float dt)
		{
			if (begunId != GetInstanceID()) { begunId = GetInstanceID(); if (playAutomatically && clip != null) Play(); }
			foreach (AnimationState s in states.ToArray())
				if (s.enabled) Advance(s, dt);
		}

		void Advance(AnimationState s, float dt)
		{
			float len = Mathf.Max(s.length, 1e-4f), prev = s.time, t = prev + dt * s.speed;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			bool fresh = s.fresh;
			s.fresh = false;
			if (mode == WrapMode.Loop)
			{
				if (s.speed >= 0f && t > len) { Fire(s, prev, len, fresh); prev = 0f; fresh = true; t -= len * Mathf.Floor(t / len); }
				else if (s.speed < 0f && t < 0f) { Fire(s, prev, 0f, fresh); prev = len; fresh = true; t = len + t % len; }
				Fire(s, prev, t, fresh);
				s.time = t;
			}
			else if (mode == WrapMode.PingPong)
			{
				if (t > len) { Fire(s, prev, len, fresh); prev = len; t = 2f * len - t; s.speed = -s.speed; fresh = false; }
				else if (t < 0f) { Fire(s, prev, 0f, fresh); prev = 0f; t = -t; s.speed = -s.speed; fresh = false; }
				Fire(s, prev, t, fresh);
				s.time = t;
			}
			else
			{
				bool end = s.speed >= 0f ? t >= len : t <= 0f;
				if (end) t = s.speed >= 0f ? len : 0f;
				Fire(s, prev, t, fresh);
				s.time = t;
				if (end && mode != WrapMode.ClampForever) StopState(s);
			}
		}

		// Sends each event whose time play passed going from 'from' to 'to' (inclusive of 'from' when a
		// fresh play runs forward; a backwards play does not send the event at its starting end).
		void Fire(AnimationState s, float from, float to, bool fresh)
		{
			if (from == to && !fresh) return;
			List<AnimationEvent> evs = new List<AnimationEvent>(s.clip.eventList);
			if (to < from) evs.Reverse();
			foreach (AnimationEvent e in evs)
			{
				bool hit = to >= from ? (e.time > from || (fresh && e.time == from)) && e.time <= to
					: e.time < from && e.time >= to;
				if (!hit || this == null) continue;
				object arg = e.Argument;
				if (arg == null) gameObject.SendMessage(e.functionName, SendMessageOptions.RequireReceiver);
				else gameObject.SendMessage(e.functionName, arg, SendMessageOptions.RequireReceiver);
			}
		}
	}
}
