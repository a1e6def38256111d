// Stand-in of the Unity engine: input that the host sets each frame, the screen, PlayerPrefs kept
// in PlayerPrefs.txt, Debug, and plain state holders for sound, animation, lights, renderers and UI.
// Nothing is played, lit or drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Touch {
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		static bool held, down, up;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }

		internal static void NextFrame() {
			down = mouseHeld && !held;
			up = !mouseHeld && held;
			held = mouseHeld;
		}

		internal static void Reset() {
			mouseHeld = held = down = up = false;
			touches = new Touch[0];
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	// Kept in PlayerPrefs.txt in the working folder, a key=value a line, so progress lasts between runs.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() {
			var values = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string[] pair in File.ReadAllLines(file).Select(line => line.Split('=')))
					if (pair.Length == 2 && int.TryParse(pair[1], out int value)) values[pair[0].Trim()] = value;
			return values;
		}

		public static int GetInt(string key, int defaultValue) {
			return Read().TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> values = Read();
			values[key] = value;
			File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Animation : Behaviour {
		public string playing;
		public void Play(string animation) { playing = animation; }
	}

	public class Animator : Behaviour {
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour {
		public LightShadows shadows;
	}

	public class Material {
		public Color color = Color.white;
	}

	public class MeshRenderer : Behaviour {
		Material own;
		// Each renderer gets a material of its own on first use, as in Unity.
		public Material material { get { return own ?? (own = new Material()); } }
	}

	public class SpriteRenderer : Behaviour {
		public Color color = Color.white;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Scrollbar : Behaviour {
		public float value;
	}
}

// Stand-in of the ad service: an ad is always ready, and showing one prints its zone and finishes it.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool IsReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options = null) {
			Debug.Log("Ad shown: " + zoneId);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
