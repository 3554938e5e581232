/*
 * Drives a small single-player level through the engine and checks what the player sees and what
 * is saved. Each test builds a fresh row of three tiles with Level and starts it with Play. It
 * then feeds keys, touches or clicks and advances time with LevelScene.Run or Press. Assertions
 * cover the cube's position, the score, tile colours, PlayerPrefs keys and the loaded level. Keys,
 * locks, ramps, glass, jump and end tiles are added per test on top of the row.
 */
using GooglePlayGames;
using GooglePlayGames.Android;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests {
	// Start at (0, 0), plain tiles at (1, 0) and (2, 0).
	static LevelScene Level(float maxScore = 30) {
		Host.Fresh();
		LevelScene scene = new LevelScene("w0_001_intro", "w0_002", maxScore);
		scene.AddTile(0, 0).cubeSpecs.startCube = true;
		scene.AddTile(1, 0);
		scene.AddTile(2, 0);
		return scene;
	}

	static void Play(LevelScene scene) {
		scene.Activate();
		// One second lets the level's start-up finish before any input.
		LevelScene.Run(1);
	}

	static Vector3 At(LevelScene scene) {
		return scene.controls.transform.position;
	}

	[Fact]
	public void RollingOverTilesScores() {
		LevelScene scene = Level();
		Play(scene);
		// Holding the arrow for one frame starts a roll, and its knock sound is already playing;
		// the half second then lets the roll finish on (1, 0).
		Input.SetKey(KeyCode.RightArrow, true);
		Engine.Step(LevelScene.Frame);
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.True(scene.controls.PlayerCube.audio.isPlaying);
		LevelScene.Run(0.5f);
		Assert.Equal(new Vector3(1, 0, 0), At(scene));
		Assert.Equal(10, scene.scoreHandler.points);
		// A first visit scores 10 and tints the tile; rolling onto it a second time takes the
		// score back to 0 and turns the tile grey.
		Assert.Equal(new Color(0.9f, 0.3f, 0.3f, 0.8f), scene.levelData.cubes[1].cubeObject.renderer.material.color);
		LevelScene.Press(KeyCode.LeftArrow);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(0, scene.scoreHandler.points);
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 0.8f), scene.levelData.cubes[1].cubeObject.renderer.material.color);
		LevelScene.Press(KeyCode.LeftArrow);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(0, scene.scoreHandler.points);
		// There is no tile at (1, -1), so the move is refused and the cube stays.
		LevelScene.Press(KeyCode.DownArrow);
		Assert.Equal(new Vector3(1, 0, 0), At(scene));

		LevelScene.Press(KeyCode.LeftArrow);
		// Two presses of Return leave map mode on and a third turns it off.
		LevelScene.Press(KeyCode.Return);
		LevelScene.Press(KeyCode.Return);
		Assert.True(CameraFollow.mapMode);
		LevelScene.Press(KeyCode.Return);
		Assert.False(CameraFollow.mapMode);
	}

	[Fact]
	public void ReachingTheEndFinishesTheLevel() {
		LevelScene scene = Level(25);
		scene.AddTile(3, 0).cubeSpecs.endCube = true;
		scene.scoreHandler.unlockAchievement = true;
		scene.scoreHandler.achievementId = "level1";
		PlayGamesPlatform.Activate();
		GooglePlay.authenticated = true;
		Play(scene);
		Input.SetKey(KeyCode.RightArrow, true);
		LevelScene.Run(2.5f);
		Assert.True(Host.Shows(scene.hudHandler, "finish"));
		Assert.True(CameraFollow.totalCam);
		// Progress is saved as soon as the finish shows, but the stars for the level are written
		// only after the three more seconds below.
		Assert.Equal("w0_002", PlayerPrefs.GetString("progress"));
		Assert.False(PlayerPrefs.HasKey("w0_001_intro"));
		LevelScene.Run(3);
		// 20 of 25 points is 80%; like 76 of 100 in the next test, it earns two stars, so star2 is
		// full and star3 empty.
		Assert.Equal(2, PlayerPrefs.GetInt("w0_001_intro"));
		Assert.Equal("20", scene.scoreHandler.scoreText.text);
		Assert.Equal(1f, scene.scoreHandler.star2.animationProgress);
		Assert.Equal(0f, scene.scoreHandler.star3.animationProgress);
		Assert.Contains("level1", AndroidClient.unlocked);
	}

	[Fact]
	public void StarsBestStarsAndSavedProgress() {
		LevelScene scene = Level(100);
		int[] stars = new int[4];
		int i = 0;
		foreach (float points in new[] { 51f, 76f, 100f, 101f }) {
			scene.scoreHandler.points = points;
			stars[i++] = scene.scoreHandler.GetStars();
		}
		// With maxScore 100: 51 gives one star, 76 and exactly 100 give two, and only a score
		// above the maximum (101) gives three.
		Assert.Equal(new[] { 1, 2, 2, 3 }, stars);

		PlayerPrefs.SetInt("w0_001_intro", 2);
		scene.scoreHandler.points = 0;
		// Finish keeps the best stars: 0 points leaves the stored 2, and 101 points raises it to
		// 3.
		scene.scoreHandler.Finish();
		Assert.Equal(2, PlayerPrefs.GetInt("w0_001_intro"));
		scene.scoreHandler.points = 101;
		scene.scoreHandler.Finish();
		Assert.Equal(3, PlayerPrefs.GetInt("w0_001_intro"));

		// A world name as the next level saves world progress and the world to show in the menu,
		// not level progress.
		scene.scoreHandler.nextlevel = "world_2";
		scene.scoreHandler.InitiateFinish();
		Assert.Equal("world_2", PlayerPrefs.GetString("worldprogress"));
		Assert.Equal("world_2", MenuHandler.showWorld);
		Assert.False(PlayerPrefs.HasKey("progress"));
		scene.scoreHandler.nextlevel = "ending";
		scene.scoreHandler.InitiateFinish();
		Assert.False(PlayerPrefs.HasKey("progress"));
		// A next level that already has stars stored, like "ending", saves no progress.
		PlayerPrefs.SetInt("w0_002", 1);
		scene.scoreHandler.nextlevel = "w0_002";
		scene.scoreHandler.InitiateFinish();
		Assert.False(PlayerPrefs.HasKey("progress"));
	}

	[Fact]
	public void FinishButtonsLoadTheirLevels() {
		foreach (string nextLevel in new[] { "w0_002", "ending", "world_2" }) {
			LevelScene next = Level();
			NextLevel button = Host.Button<NextLevel>("next");
			button.scoreHandler = next.scoreHandler;
			button.textObject = button.guiText;
			next.scoreHandler.nextlevel = nextLevel;
			Engine.Step(0.1f);
			Host.Click(button);
			Engine.Step(0);
			// Expected build index: w0_002 loads index 3, "ending" index 1, and a world name index
			// 0. The button's label follows the same choice.
			Assert.Equal(nextLevel == "w0_002" ? 3 : (nextLevel == "ending" ? 1 : 0), Application.loadedLevel);
			Assert.Equal(nextLevel == "ending" ? "The end" : (nextLevel == "world_2" ? "Next\nWorld" : string.Empty), button.textObject.text);
		}

		LevelScene scene = Level();
		RetryLevel retry = Host.Button<RetryLevel>("retry");
		retry.textObject = retry.guiText;
		Play(scene);
		Host.Click(retry);
		Engine.Step(0);
		Assert.Equal("w0_001_intro", Application.loadedLevelName);
		// Retry reloads the same level, and the old player controls are destroyed, so the Unity
		// object compares as false.
		Assert.False(scene.controls);
		BackToMenu back = Host.Button<BackToMenu>("back");
		back.textObject = back.guiText;
		Engine.Step(0.1f);
		Host.Click(back);
		Engine.Step(0);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void PauseStopsTheCube() {
		LevelScene scene = Level();
		MenuButton pause = Host.Button<MenuButton>("pause");
		pause.hudHandler = scene.hudHandler;
		ResumeGame resume = Host.Button<ResumeGame>("resume");
		resume.hudHandler = scene.hudHandler;
		resume.textObject = resume.guiText;
		Play(scene);
		// Pausing shows the "ingame" menu, and arrow keys are ignored while it is open.
		Host.Click(pause);
		Assert.True(Host.Shows(scene.hudHandler, "ingame"));
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(Vector3.zero, At(scene));
		Host.Click(resume);
		Assert.False(HUDHandler.showingMenu);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(new Vector3(1, 0, 0), At(scene));
	}

	[Fact]
	public void LocksKeysAndRampsDecideTheMove() {
		LevelScene scene = Level();
		CubeSpecs key = scene.AddTile(0, 1).cubeSpecs;
		key.isKey = true;
		key.keyString = "gate";
		CubeSpecs gate = scene.AddTile(-1, 0).cubeSpecs;
		gate.isLock = true;
		gate.keyString = "gate";
		CubeSpecs ramp = scene.AddTile(1, 1).cubeSpecs;
		ramp.ramp = true;
		ramp.rampTo = new Vector2(1, 2);
		scene.AddTile(1, 2);
		Play(scene);
		// The lock at (-1, 0) blocks the cube until the key at (0, 1) is reached; reaching the key
		// also focuses the camera on the gate.
		LevelScene.Press(KeyCode.LeftArrow);
		Assert.Equal(Vector3.zero, At(scene));
		LevelScene.Press(KeyCode.UpArrow);
		Assert.True(gate.unlocked);
		Assert.Same(gate.gameObject, CameraFollow.Focus);
		// After 3.5 s the gate wears unlockMaterial and the camera focus is released. Reaching the
		// key tile scores nothing.
		LevelScene.Run(3.5f);
		Assert.Same(scene.controls.unlockMaterial, gate.renderer.material);
		Assert.Null(CameraFollow.Focus);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(new Vector3(0, 0, 1), At(scene));
		Assert.Equal(0, scene.scoreHandler.points);
		LevelScene.Press(KeyCode.DownArrow);
		LevelScene.Press(KeyCode.LeftArrow);
		Assert.Equal(new Vector3(-1, 0, 0), At(scene));
		LevelScene.Press(KeyCode.RightArrow);
		LevelScene.Press(KeyCode.RightArrow);
		LevelScene.Press(KeyCode.UpArrow);
		Assert.Equal(20, scene.scoreHandler.points);
		Assert.InRange(At(scene).z, 0.5f, 1);
	}

	[Fact]
	public void GlassDropsAndJumpsLand() {
		LevelScene scene = Level();
		scene.AddTile(1, 1).cubeSpecs.glass = true;
		scene.AddTile(2, 1).cubeSpecs.isLock = true;
		CubeSpecs ramp = scene.AddTile(1, 2).cubeSpecs;
		ramp.ramp = true;
		ramp.rampTo = new Vector2(0, 2);
		CubeSpecs jump = scene.AddTile(-1, 0).cubeSpecs;
		jump.jumpcube = true;
		jump.jumpPosition = new Vector2(-4, 0);
		scene.AddTile(-4, 0);
		Play(scene);
		// Right, then up onto the glass tile at (1, 1); the lock at (2, 1) is still shut, so the
		// next right is refused.
		LevelScene.Press(KeyCode.RightArrow);
		LevelScene.Press(KeyCode.UpArrow);
		Assert.Equal(new Vector3(1, 0, 1), At(scene));
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(new Vector3(1, 0, 1), At(scene));
		// Up onto the ramp; within two seconds the cube is back on the start tile at (0, 0).
		LevelScene.Press(KeyCode.UpArrow);
		LevelScene.Run(2);
		Assert.Equal(Vector3.zero, At(scene));
		// The jump tile at (-1, 0) carries the cube straight to (-4, 0).
		LevelScene.Press(KeyCode.LeftArrow);
		Assert.Equal(new Vector3(-4, 0, 0), At(scene));
		Assert.Equal(20, scene.scoreHandler.points);
	}

	[Fact]
	public void TouchesRollByQuadrantOnAndroid() {
		LevelScene scene = Level();
		scene.AddTile(0, 1);
		Application.platform = RuntimePlatform.Android;
		Play(scene);
		// Taps are made relative to the cube's screen point: up-right rolls right, down-left rolls
		// left, up-left rolls up and down-right rolls down. Each roll is traced from the cube's
		// position after the one before.
		Vector3[] expected = { new Vector3(1, 0, 0), Vector3.zero, new Vector3(0, 0, 1), Vector3.zero };
		Vector2[] offsets = { new Vector2(200, 200), new Vector2(-200, -200), new Vector2(-200, 200), new Vector2(200, -200) };
		for (int i = 0; i < 4; i++) {
			// Recomputed on every pass because the cube moves between taps.
			Vector3 cube = Camera.main.WorldToScreenPoint(scene.controls.transform.position);
			Input.touches = new[] { new Touch { position = new Vector2(cube.x, cube.y) + offsets[i], phase = TouchPhase.Began } };
			Engine.Step(LevelScene.Frame);
			Input.touches = new Touch[0];
			LevelScene.Run(0.5f);
			Assert.Equal(expected[i], At(scene));
		}
	}

	[Fact]
	public void KnocksPlayEveryClip() {
		LevelScene scene = Level();
		AudioClip last = AudioClip.Create("last", 800, 1, 8000, false, false);
		// Adds a second clip to the knock list; over twenty rolls both clips turn up and no third.
		scene.controls.knocks.Add(last);
		Play(scene);
		HashSet<AudioClip> played = new HashSet<AudioClip>();
		for (int i = 0; i < 20; i++) {
			LevelScene.Press(i % 2 == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
			played.Add(scene.controls.PlayerCube.audio.clip);
		}
		Assert.Contains(last, played);
		Assert.Equal(2, played.Count);
	}

	[Fact]
	public void TutorialShowsHintsInReach() {
		LevelScene scene = Level();
		Play(scene);
		Tutorial tutorial = Host.Make<Tutorial>("Tutorial");
		tutorial.playerCamera = Camera.main;
		tutorial.playerObject = scene.controls.gameObject;
		// A hint whose trigger block is the far tile at (2, 0).
		tutorial.messageBlack = true;
		Tutorial.hint hint = new Tutorial.hint();
		hint.hintText = "roll on";
		hint.triggerBlock = scene.levelData.cubes[2].cubeObject;
		tutorial.hints.Add(hint);
		LevelScene.Run(0.1f);
		GUIText text = GameObject.Find("text").guiText;
		LevelScene.Press(KeyCode.RightArrow);
		// No hint text on (1, 0), one tile short of the trigger.
		Assert.Equal(string.Empty, text.text);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal("roll on", text.text);
		Assert.True(text.color.a > 0.9f);
		// Rolling back onto a tile already visited replaces the hint with the rule about moving
		// over a cube twice.
		LevelScene.Press(KeyCode.LeftArrow);
		Assert.StartsWith("moving over a cube twice", text.text.Replace("\n", " "));
	}
}
