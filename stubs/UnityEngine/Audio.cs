// Stand-in for the Unity engine's audio (UnityEngine): AudioClip and AudioSource keep state only; no
// sound is made. A source plays its clip for the clip's length (host data, default 1 s) at its pitch.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;   // host data, seconds

		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop, playOnAwake = true;
		public float time;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();   // every PlayOneShot, in order
		bool playing;
		int begunId;   // the instance that began (a clone starts anew)

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0f;
			playing = clip != null;
			begunId = GetInstanceID();
		}
		public void Stop() { playing = false; time = 0f; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShots.Add(clip); }

		internal override void EngineUpdate(float dt)
		{
			if (begunId != GetInstanceID()) { Stop(); begunId = GetInstanceID(); if (playOnAwake && clip != null) Play(); }
			if (!playing || clip == null) return;
			time += dt * Mathf.Abs(pitch);
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
