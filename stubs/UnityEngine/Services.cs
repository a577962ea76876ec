// Stand-in for Unity 4's time, input, logging, levels, preferences, layers, audio and animation.
// Devices are not rebuilt: audio and animation only record what plays; OpenURL and Quit record
// and print; Gizmos draw nothing; PlayerPrefs keeps its values in memory for the process.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Unity's deltaTime is the measured time of the last frame, scaled by timeScale; here each
		/// step lasts a fixed 0.02 s times timeScale.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public enum KeyCode
	{
		Alpha1, Alpha2, W, S, UpArrow, DownArrow, LeftArrow, RightArrow, Escape
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Debug
	{
		/// <summary>
		/// Unity logs Null for a null message; this stub calls ToString on it and throws.
		/// </summary>
		public static void Log(object message) => Host.Record(message.ToString());
		public static void Log(object message, Object context) => Log(message);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		// Destroys every scene object not kept, then builds the level the host registered.
		public static void LoadLevel(string name)
		{
			if (!Host.levels.TryGetValue(name, out var build))
			{
				Debug.Log("Level '" + name + "' is not in the build");
				return;
			}
			foreach (var g in Host.objects.ToArray())
				if (g.transform.parent == null && !g.kept && !g.isPrefab)
					Object.Destroy(g);
			loadedLevelName = name;
			build();
		}

		public static void OpenURL(string url) => Host.Record("OpenURL " + url);
		public static void Quit() => Host.Record("Quit");
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void Save() { }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;

		// A name not seen before gets the next user layer.
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name the project's layers do not define; this stub adds the
			// name instead.
			if (!names.Contains(layerName))
				names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play() => Host.Record("play " + clip.name + " at " + volume);
		public void Stop() => Host.Record("stop " + clip.name);
		public void PlayOneShot(AudioClip clip, float volumeScale) => Host.Record("play " + clip.name + " at " + volumeScale);
	}

	public class Animator : Behaviour
	{
		public float speed = 1;

		public void Play(string stateName) => Host.Record(name + " plays " + stateName);
		public void StopPlayback() { }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] => states.TryGetValue(clip, out var s) ? s : states[clip] = new AnimationState();
		public void Play() => Host.Record(name + " plays at speed " + string.Join(",", states.Values.Select(s => s.speed)));
	}
}
