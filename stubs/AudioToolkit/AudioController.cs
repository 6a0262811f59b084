// Stand-in for Audio Toolkit's AudioController and AudioObject (no sound is played here).
// What a person would hear prints one line; every clip lasts AudioObject's clipLength (1 s of Time.time).
using UnityEngine;

public class AudioController {
	static readonly Dictionary<string, AudioObject> playing = new Dictionary<string, AudioObject>();
	static readonly Dictionary<string, float> categories = new Dictionary<string, float>();
	static float global = 1f;

	public static AudioController Instance { get; } = new AudioController();

	public static AudioObject Play(string audioID) {
		AudioObject audio = new AudioObject { start = Time.time };
		playing[audioID] = audio;
		Engine.Print("sound: " + audioID);
		return audio;
	}

	public static AudioObject PlayMusic(string audioID) {
		Engine.Print("music: " + audioID);
		return new AudioObject { start = Time.time };
	}

	public static bool Stop(string audioID, float fadeOut = 0f) {
		Engine.Print("sound stop: " + audioID);
		return playing.Remove(audioID);
	}

	public static void StopMusic(float fadeOut = 0f) {
		Engine.Print("music stop");
	}

	// true from Play until the clip's length has passed or Stop
	public static bool IsPlaying(string audioID) {
		if(!playing.TryGetValue(audioID, out AudioObject audio)) return false;
		float now = Time.time;
		return now >= audio.start && now < audio.start + audio.clipLength;
	}

	public static void SetGlobalVolume(float volume) { global = volume; }
	public static void SetCategoryVolume(string name, float volume) { categories[name] = volume; }
	public static float GetCategoryVolume(string name) => categories.TryGetValue(name, out float v) ? v : 1f;
}

public class AudioObject {
	internal float start;
	public float clipLength = 1f;
	public float volume = 1f;
}
