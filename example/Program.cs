// The start: does the engine's part for one level scene. It loads the scene by name, builds its
// objects inactive with their inspector values, activates them and runs frames of 1/60 s, holding
// an arrow key for each move given on the command line (L, R, U, D).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelScene {
	/// <summary>
	/// One frame's time step; every Run and Press advances the engine in steps of this size, so 60
	/// steps make one second of game time.
	/// </summary>
	public const float Frame = 1 / 60f;

	public GameObject root;
	public GameObject tile;
	public LevelData levelData;
	public Controls controls;
	public ScoreHandler scoreHandler;
	public HUDHandler hudHandler;
	public AudioSource music;

	// Loads the scene by name, then builds its objects, all inactive until Activate.
	public LevelScene(string sceneName, string nextLevel, float maxScore) {
		// The build order becomes mainmenu, credits, sceneName, nextLevel, so sceneName has index
		// 2 and both names can be found by LoadLevel.
		Application.SetLevels(sceneName, nextLevel);
		Application.LoadLevel(sceneName);
		// The load only takes effect at the end of a frame, where every root object not kept is
		// removed; stepping a zero-length frame here applies it before any object is made, so the
		// objects below survive it and loadedLevelName reports sceneName.
		Engine.Step(0);

		GameObject musicObject = new GameObject("Music");
		// Deactivated before components are added so that their Awake waits until Activate, after
		// the fields below are set; this object is not under root, so it is activated on its own.
		musicObject.SetActive(false);
		music = musicObject.AddComponent<AudioSource>();
		music.clip = Tone("music", 8000, 30, 0.5f);
		musicObject.AddComponent<Music>();

		root = new GameObject("Level");
		// Every object made by Child hangs under this inactive root, so none of them is active in
		// the hierarchy and no Awake runs until root is switched on.
		root.SetActive(false);
		tile = Mesh("Tile", new Color(1, 1, 1, 0.8f));
		GameObject trigger = Mesh("Trigger", new Color(1, 1, 1, 0.5f));
		levelData = Child<LevelData>("LevelData");

		hudHandler = Child<HUDHandler>("HUD");
		hudHandler.fadeBackground = Child<GUITexture>("Fade");
		hudHandler.menuList.Add(Menu("finish"));
		hudHandler.menuList.Add(Menu("ingame"));

		scoreHandler = Child<ScoreHandler>("Score");
		scoreHandler.scoreText = scoreHandler.gameObject.AddComponent<GUIText>();
		scoreHandler.hudHandler = hudHandler;
		scoreHandler.maxscore = maxScore;
		scoreHandler.nextlevel = nextLevel;
		// Each star is linked to the one made before it; the first gets null, so star3 leads back
		// through star2 to star1.
		scoreHandler.star1 = Star(null);
		scoreHandler.star2 = Star(scoreHandler.star1);
		scoreHandler.star3 = Star(scoreHandler.star2);

		controls = Child<Controls>("Player");
		controls.levelData = levelData;
		controls.scoreHandler = scoreHandler;
		controls.triggerObject = trigger;
		controls.unlockMaterial = new Material();
		controls.knocks.Add(Tone("knock", 8000, 0.1f, 0.8f));
		controls.PlayerCube = Mesh("PlayerCube", new Color(0.9f, 0.3f, 0.3f));
		controls.PlayerCube.transform.parent = controls.transform;
		controls.PlayerCube.AddComponent<ScaleByMusic>();

		CameraFollow cameraFollow = Child<CameraFollow>("CameraFollow");
		cameraFollow.Player = controls.gameObject;
		cameraFollow.Centerpoint = new GameObject("Centerpoint");
		cameraFollow.Centerpoint.transform.parent = cameraFollow.transform;
		GameObject view = new GameObject("Camera");
		view.transform.parent = cameraFollow.transform;
		view.transform.rotation = Quaternion.Euler(35, 45, 0);
		view.AddComponent<Camera>().orthographicSize = 4;
	}

	// Adds a plain tile at a grid position; its specs can be set until Activate.
	public LevelData.cube AddTile(float x, float y) {
		LevelData.cube cube = new LevelData.cube(new Vector2(x, y), tile, levelData.transform);
		levelData.cubes.Add(cube);
		return cube;
	}

	public void Activate() {
		// Music is activated and Play resets its play time before root wakes the level objects, so
		// its source is already playing when their Awake calls run; Start runs on the next Step.
		music.gameObject.SetActive(true);
		music.Play();
		root.SetActive(true);
	}

	public static void Run(float seconds) {
		// Game time is accumulated in floats, so Run(1) takes about 60 steps; time advances by
		// Frame per step whatever the wall clock does.
		for (float t = 0; t < seconds; t += Frame) {
			Engine.Step(Frame);
		}
	}

	// Holds the key for the frame the roll starts in, then lets the roll finish.
	public static void Press(KeyCode key) {
		// GetKeyDown is true only on a frame where the key is held and was not held at the
		// previous frame's end, so holding it for exactly one Step makes the move register once.
		Input.SetKey(key, true);
		Engine.Step(Frame);
		Input.SetKey(key, false);
		Run(0.5f);
	}

	/// <summary>
	/// The parent is set while root is inactive, so the Awake that AddComponent would trigger is
	/// held back until Activate.
	/// </summary>
	T Child<T>(string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = root.transform;
		return go.AddComponent<T>();
	}

	GameObject Mesh(string name, Color color) {
		MeshRenderer mesh = Child<MeshRenderer>(name);
		mesh.material = new Material();
		mesh.material.color = color;
		return mesh.gameObject;
	}

	HUDHandler.menu Menu(string name) {
		HUDHandler.menu menu = new HUDHandler.menu();
		menu.name = name;
		menu.menuObject = Child<GUIText>(name).gameObject;
		return menu;
	}

	Star Star(Star previous) {
		GUITexture texture = Child<GUITexture>("Star");
		texture.pixelInset = new Rect(0, 0, 64, 64);
		Star star = texture.gameObject.AddComponent<Star>();
		star.previousStar = previous;
		return star;
	}

	static AudioClip Tone(string name, int frequency, float seconds, float loudness) {
		// The sample count is rate times duration: the 30-second music at 8000 gives 240000
		// samples, the 0.1-second knock gives 800.
		int length = (int)(frequency * seconds);
		float[] samples = new float[length];
		for (int i = 0; i < length; i++) {
			// A 220-cycle-per-second sine scaled by loudness; at 8000 samples a second one cycle
			// spans about 36 samples.
			samples[i] = loudness * (float)Math.Sin(2 * Math.PI * 220 * i / frequency);
		}
		AudioClip clip = AudioClip.Create(name, length, 1, frequency, false, false);
		clip.SetData(samples, 0);
		return clip;
	}
}

public static class Program {
	static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode> {
		{ "L", KeyCode.LeftArrow }, { "R", KeyCode.RightArrow }, { "U", KeyCode.UpArrow }, { "D", KeyCode.DownArrow }
	};

	public static int Main(string[] args) {
		// Clears scene, input, preferences and clock, so the saved values printed at the end come
		// only from this run.
		Engine.Reset();
		LevelScene scene = new LevelScene("w0_001_intro", "w0_002", 30);
		scene.AddTile(0, 0).cubeSpecs.startCube = true;
		scene.AddTile(1, 0);
		scene.AddTile(2, 0);
		scene.AddTile(2, 1);
		scene.AddTile(2, 2).cubeSpecs.endCube = true;
		scene.Activate();
		// One second lets Start and the first frames run before the first key press.
		LevelScene.Run(1);

		foreach (string move in args) {
			KeyCode key;
			// Moves are matched case-insensitively; an unknown one ends the run with exit code 2
			// before any later move is played.
			if (!Keys.TryGetValue(move.ToUpperInvariant(), out key)) {
				Console.Error.WriteLine("moves are L, R, U and D, not " + move);
				return 2;
			}
			LevelScene.Press(key);
			Console.WriteLine(move + ": score " + scene.scoreHandler.points);
		}
		LevelScene.Run(4);

		string menu = "none";
		// If more than one menu is shown, the last in the list wins; finish was added first, then
		// ingame.
		foreach (HUDHandler.menu shown in scene.hudHandler.menuList) {
			if (shown.show) {
				menu = shown.name;
			}
		}
		// Stars are only asked for when the finish menu is the one shown.
		Console.WriteLine("stars: " + (menu == "finish" ? scene.scoreHandler.GetStars().ToString() : "none, the level is not finished"));
		Console.WriteLine("menu: " + menu);
		Console.WriteLine("saved progress: " + (PlayerPrefs.HasKey("progress") ? PlayerPrefs.GetString("progress") : "none"));
		Console.WriteLine("saved stars for " + Application.loadedLevelName + ": "
			+ (PlayerPrefs.HasKey(Application.loadedLevelName) ? PlayerPrefs.GetInt(Application.loadedLevelName).ToString() : "none"));
		return 0;
	}
}
