// Stand-in of the Unity engine: the frame loop, the scripts' lifecycle, coroutines, Invoke and
// the levels, which the host registers by name with a builder and drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public float wait;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
		internal static AsyncOperation loading;
		internal static int loadedLevel, pendingLevel = -1;
		static List<(string name, Action build)> levels = new List<(string, Action)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }
		public static string LevelName { get { return levels[loadedLevel].name; } }

		// Clears every object, level, routine and input, for a new start.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			routines.Clear();
			invokes.Clear();
			levels.Clear();
			loading = null;
			pendingLevel = -1;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Reset();
			// A fixed seed of 1 makes every run draw the same numbers, unlike Unity, which seeds
			// Random anew at each start.
			Random.generator = new System.Random(1);
			Physics.touching.Clear();
		}

		public static void AddLevel(string name, Action build) {
			levels.Add((name, build));
		}

		internal static int IndexOf(string name) {
			int index = levels.FindIndex(level => level.name == name);
			if (index < 0) Debug.LogError("Level '" + name + "' is not registered");
			return index;
		}

		// Destroys every object not kept by DontDestroyOnLoad, builds the level and wakes it.
		public static void Load(int index) {
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			loading = null;
			loadedLevel = index;
			levels[index].build();
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) Wake(go);
		}

		// The components of type T on active objects.
		internal static IEnumerable<T> Active<T>() {
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>());
		}

		internal static object Call(object target, string name, object value = null) {
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return null;
			try {
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		// Runs Awake of every script of the object and its children that is active and not yet awake.
		internal static void Wake(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component component in go.components.ToArray())
				if (component is MonoBehaviour script && !script.awoken) {
					script.awoken = true;
					Call(script, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void Send(GameObject go, string message, object value) {
			foreach (Component component in go.components.ToArray())
				if (component is MonoBehaviour) Call(component, message, value);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine) {
			var step = new Routine { owner = owner, routine = routine, frame = Time.frameCount };
			if (Advance(step)) routines.Add(step);
		}

		static bool Advance(Routine step) {
			if (!step.routine.MoveNext()) return false;
			step.wait = step.routine.Current is WaitForSeconds delay ? delay.seconds : 0;
			return true;
		}

		static bool Alive(MonoBehaviour script) {
			return !script.destroyed && script.gameObject.activeInHierarchy;
		}

		public static void Frame() {
			Time.frameCount++;
			// Each frame counts as a thirtieth of a second times timeScale, for example 1/15 at
			// timeScale 2, unlike Unity, which measures real frame time.
			Time.deltaTime = Time.timeScale / 30f;
			Input.NextFrame();
			var scripts = Active<MonoBehaviour>().Where(script => script.awoken).ToList();
			foreach (MonoBehaviour script in scripts)
				if (!script.started && Alive(script)) {
					script.started = true;
					Call(script, "Start");
				}
			if (Time.timeScale > 0) {
				// FixedUpdate runs once a frame, and not at all while timeScale is 0, unlike
				// Unity, which runs it at a fixed timestep zero or more times a frame.
				foreach (MonoBehaviour script in scripts)
					if (Alive(script)) Call(script, "FixedUpdate");
				Physics.Step();
			}
			foreach (MonoBehaviour script in scripts)
				if (Alive(script)) Call(script, "Update");
			foreach (Routine step in routines.ToArray()) {
				if (step.frame == Time.frameCount) continue;
				if (step.owner.destroyed || (step.wait -= Time.deltaTime) <= 0 && !Advance(step)) routines.Remove(step);
			}
			foreach (Routine step in invokes.ToArray())
				if (step.frame != Time.frameCount && (step.wait -= Time.deltaTime) <= 0) {
					invokes.Remove(step);
					if (!step.owner.destroyed) Call(step.owner, step.method);
				}
			if (loading != null) {
				// Progress climbs 0.03 a frame and reaches 0.9 after 30 frames.
				loading.progress = Math.Min(0.9f, loading.progress + 0.03f);
				if (loading.progress >= 0.9f && loading.allowSceneActivation) {
					loading.progress = 1;
					loading.isDone = true;
					pendingLevel = loading.level;
					loading = null;
				}
			}
			foreach (Object obj in destroyQueue.ToArray()) {
				if (obj is GameObject go) DestroyNow(go);
				else if (obj is Component component) {
					component.destroyed = true;
					component.gameObject.components.Remove(component);
				}
			}
			destroyQueue.Clear();
			if (pendingLevel >= 0) {
				int index = pendingLevel;
				pendingLevel = -1;
				Load(index);
			}
		}

		static void DestroyNow(GameObject go) {
			if (go.destroyed) return;
			go.destroyed = true;
			foreach (Component component in go.components) component.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			go.transform.Attach(null);
			objects.Remove(go);
		}
	}
}

namespace UnityEngine {
	using UnityEngine.SceneManagement;

	public static class Time {
		public static float deltaTime;
		public static int frameCount;
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation {
		internal int level;
		public float progress;
		public bool allowSceneActivation = true;
		public bool isDone;
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.IndexOf(name); }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		// Progress rises over frames and stops at 0.9 until allowSceneActivation; then the level switches.
		public static AsyncOperation LoadLevelAsync(string name) {
			int index = Engine.IndexOf(name);
			return index < 0 ? null : Engine.loading = new AsyncOperation { level = index };
		}
	}
}
