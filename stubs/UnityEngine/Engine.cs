// Stand-in for the Unity engine: the frame loop, time, input, screen, application, saved
// preferences and the console. Engine.Step and Engine.Reset are the host's: they do what Unity's
// player does between and around the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		internal static int levelToLoad = -1;

		// One frame: Start once, then Update, then LateUpdate on enabled behaviours of active
		// objects; then audio time, coroutines, destroys and a pending level load.
		public static void Step(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray()) {
				foreach (Component component in go.components.ToArray()) {
					if (component is MonoBehaviour) {
						behaviours.Add((MonoBehaviour)component);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (Runs(behaviour) && !behaviour.started) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (Runs(behaviour) && behaviour.started) {
					behaviour.Call("Update");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (Runs(behaviour) && behaviour.started) {
					behaviour.Call("LateUpdate");
				}
			}
			foreach (GameObject go in scene.ToArray()) {
				foreach (Component component in go.components) {
					if (component is AudioSource && go.activeInHierarchy) {
						((AudioSource)component).playTime += deltaTime;
					}
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (!coroutine.Resume()) {
					coroutines.Remove(coroutine);
				}
			}
			foreach (Object obj in doomed.ToArray()) {
				Remove(obj as GameObject);
			}
			doomed.Clear();
			if (levelToLoad >= 0) {
				foreach (GameObject go in scene.ToArray()) {
					if (go.transform.parent == null && !go.kept) {
						Remove(go);
					}
				}
				Application.loadedLevel = levelToLoad;
				levelToLoad = -1;
			}
			Input.EndFrame();
		}

		// An empty scene at level 0, with no input, no saved preferences and the clock at 0.
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) {
				go.Remove();
			}
			doomed.Clear();
			coroutines.Clear();
			levelToLoad = -1;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.Reset();
			PlayerPrefs.prefs.Clear();
			Application.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Social.Active = null;
			Gizmos.lines.Clear();
		}

		static bool Runs(MonoBehaviour behaviour) {
			return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Remove(GameObject go) {
			if (go) {
				go.transform.Attach(null);
				go.Remove();
			}
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Return, UpArrow, DownArrow, RightArrow, LeftArrow }

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static Touch[] touchesDown = new Touch[0];

		// Host: the touches down for the next frames.
		public static Touch[] touches {
			get { return touchesDown; }
			set { touchesDown = value; }
		}

		public static int touchCount { get { return touchesDown.Length; } }

		public static Touch GetTouch(int index) {
			return touchesDown[index];
		}

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		// True on the first frame a key is held.
		public static bool GetKeyDown(KeyCode key) {
			return held.Contains(key) && !heldBefore.Contains(key);
		}

		// Host: holds or releases a key for the next frames.
		public static void SetKey(KeyCode key, bool down) {
			if (down) {
				held.Add(key);
			} else {
				held.Remove(key);
			}
		}

		internal static void EndFrame() {
			heldBefore = new HashSet<KeyCode>(held);
		}

		internal static void Reset() {
			held.Clear();
			heldBefore.Clear();
			touchesDown = new Touch[0];
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		static List<string> levels = new List<string> { "mainmenu", "credits" };

		// Host: the platform the game runs on, and whether it runs in the editor.
		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return loadedLevel < levels.Count ? levels[loadedLevel] : string.Empty; } }

		// Host: the scene names in build order: the menu, the credits, then the levels.
		public static void SetLevels(params string[] names) {
			levels = new List<string> { "mainmenu", "credits" };
			levels.AddRange(names);
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) {
			Engine.levelToLoad = index;
		}

		public static void LoadLevel(string name) {
			if (levels.IndexOf(name) < 0) {
				Debug.Log("Level '" + name + "' is not in the build order");
				return;
			}
			LoadLevel(levels.IndexOf(name));
		}

		internal static void Reset() {
			SetLevels();
			loadedLevel = 0;
			platform = RuntimePlatform.LinuxPlayer;
			isEditor = false;
		}
	}

	// The device's store, kept in memory.
	public static class PlayerPrefs {
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void Save() { }

		public static string GetString(string key) {
			object value;
			return prefs.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
		}

		public static int GetInt(string key) {
			object value;
			return prefs.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
