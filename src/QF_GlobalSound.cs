using UnityEngine;

/// <summary>
/// The sound library: one clip per SoundLibrary value, clips[(int)sound]. The library that woke last
/// is the current one; Play does nothing while there is none or the sound has no clip.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class QF_GlobalSound : MonoBehaviour {
	public enum PlayMode {
		PlayOver,	// plays even when the same sound is still playing
		DontPlay	// skips the sound while it is still playing
	}
	
	public AudioClip[] clips = new AudioClip[System.Enum.GetValues(typeof(SoundLibrary)).Length];
	
	private static QF_GlobalSound current;
	// When each sound's last play ends, in real time.
	private float[] endTimes = new float[System.Enum.GetValues(typeof(SoundLibrary)).Length];
	
	void Awake () {
		current = this;
	}
	
	public static void Play(SoundLibrary sound, PlayMode mode = PlayMode.PlayOver) {
		if (current == null) return;
		current.PlayClip(sound, mode);
	}
	
	private void PlayClip(SoundLibrary sound, PlayMode mode) {
		int index = (int)sound;
		if (index >= clips.Length || clips[index] == null) return;
		
		float now = Time.realtimeSinceStartup;
		if (mode == PlayMode.DontPlay && now < endTimes[index]) return;
		endTimes[index] = now + clips[index].length;
		audio.PlayOneShot(clips[index]);
	}
}
