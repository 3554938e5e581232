/*
 * Scripted checks of in-level behaviour: the credits roll, music that persists across scene loads,
 * the follow camera, components that mirror another object, and colour cycling. Each test calls
 * Host.Fresh first, builds its objects by hand, and advances time with Engine.Step or
 * LevelScene.Run before asserting. Unity's object truth test is used to tell whether a component
 * survived a scene load or was destroyed.
 */
using GooglePlayGames;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

public class SceneTests {
	static AudioClip Silence(float seconds) {
		// A mono clip at 8000 Hz with 8000 × seconds samples, so it lasts exactly the given number
		// of seconds.
		return AudioClip.Create("silence", (int)(8000 * seconds), 1, 8000, false, false);
	}

	[Fact]
	public void CreditsRollThenReturnToTheMenu() {
		Host.Fresh();
		Application.LoadLevel(1);
		Engine.Step(0);
		PlayGamesPlatform.Activate();
		GooglePlay.authenticated = true;
		Credits credits = Host.Make<Credits>("Credits");
		credits.container = new GameObject("container");
		credits.logocontainer = new GameObject("logo");
		credits.containertext = Host.Make<GUIText>("text");
		credits.fadeTexture = Host.Make<GUITexture>("fade");
		credits.audio = Host.Make<AudioSource>("music");
		// The music is 25 s long. The runs reach 2, 4.5, 8.5, 20.5 and 25.5 s. The level is still
		// loaded at 20.5 s and has returned to level 0 by 25.5 s.
		credits.audio.clip = Silence(25);
		credits.audio.Play();
		foreach (string text in new[] { "made by", "thanks" }) {
			Credits.entry entry = new Credits.entry();
			entry.text = text;
			credits.entries.Add(entry);
		}
		LevelScene.Run(2);
		Assert.Equal("made by", credits.containertext.text);
		Assert.Equal(new Vector3(0, 0.5f, 0), credits.container.transform.localPosition);
		LevelScene.Run(2.5f);
		Assert.Equal("thanks", credits.containertext.text);
		// No achievement is unlocked at 4.5 s. By 8.5 s the credits achievement has been reported
		// to the client.
		Assert.Empty(AndroidClient.unlocked);
		LevelScene.Run(4);
		Assert.Contains("YOUR_CREDITS_ACHIEVEMENT_ID", AndroidClient.unlocked);
		LevelScene.Run(12);
		// At 20.5 s the logo is mid-slide at y 0.5 and the fade texture is half opaque.
		Assert.Equal(new Vector3(0, 0.5f, 0), credits.logocontainer.transform.localPosition);
		Assert.Equal(0.5f, credits.fadeTexture.color.a, 3);
		Assert.Equal(1, Application.loadedLevel);
		LevelScene.Run(5);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MusicLivesThroughLevelScenes() {
		Host.Fresh();
		Application.SetLevels("w0_001", "w0_002");
		Application.LoadLevel(2);
		Engine.Step(0);
		Music first = Host.Make<Music>("Music");
		KeepMe kept = Host.Make<KeepMe>("kept");
		// After the load, the first Music and the KeepMe object survive. The second Music is
		// expected to be destroyed, leaving the first as Music.Instance.
		Engine.Step(0.1f);
		Application.LoadLevel(3);
		Engine.Step(0.1f);
		Music second = Host.Make<Music>("Music");
		Engine.Step(0.1f);
		Assert.True(first && kept);
		Assert.False(second);
		Assert.Same(first, Music.Instance);

		Application.LoadLevel(0);
		Engine.Step(0.1f);
		Assert.True(first);
		// Loading level 0 keeps the level music until a MenuMusic object appears, which removes
		// it.
		Host.Make<MenuMusic>("MenuMusic");
		Engine.Step(0.1f);
		Assert.False(first);

		first = Host.Make<Music>("Music");
		Engine.Step(0.1f);
		Application.LoadLevel(1);
		Engine.Step(0.1f);
		// After loading level 1, both the carried Music and the one created there are expected
		// gone, while the KeepMe object survives.
		Music credits = Host.Make<Music>("Music");
		Engine.Step(0.1f);
		Assert.False(first || credits);
		Assert.True(kept);
	}

	[Fact]
	public void CameraFollowsMapsOrbitsAndFocuses() {
		Host.Fresh();
		GameObject player = new GameObject("player");
		CameraFollow follow = Host.Make<CameraFollow>("CameraFollow");
		follow.Player = player;
		follow.Centerpoint = new GameObject("centre");
		follow.Centerpoint.transform.position = new Vector3(3, 0, 4);
		Camera view = Host.Make<Camera>("camera", follow.gameObject);
		// Map mode is expected to centre on Centerpoint (3, 0, 4) and widen the view from size 4
		// to 5. The total camera sits at (3, -1, 4) and then keeps rotating.
		view.orthographicSize = 4;
		Engine.Step(0.1f);
		player.transform.position = new Vector3(2, 0, 0);
		LevelScene.Run(2);
		Assert.Equal(2, follow.transform.position.x, 2);
		CameraFollow.mapMode = true;
		LevelScene.Run(1);
		Assert.Equal(new Vector3(3, 0, 4), follow.transform.position);
		Assert.Equal(5, view.orthographicSize);
		CameraFollow.mapMode = false;
		CameraFollow.totalCam = true;
		LevelScene.Run(1.1f);
		Assert.Equal(new Vector3(3, -1, 4), follow.transform.position);
		Quaternion turned = follow.transform.rotation;
		LevelScene.Run(0.5f);
		Assert.NotEqual(turned.y, follow.transform.rotation.y);

		GameObject target = Host.Make<MeshRenderer>("lock").gameObject;
		target.renderer.material = new Material();
		target.renderer.material.color = Color.blue;
		target.transform.position = new Vector3(-4, 0, 0);
		Controls.staticUnlockMaterial = new Material();
		// Focusing a blue target at (-4, 0, 0) moves the camera there within 1.6 s. It swaps in
		// the shared unlock material while keeping the target's blue colour. After another 1.5 s
		// Focus is cleared to null.
		CameraFollow.FocusThis(target, Vector3.zero);
		LevelScene.Run(1.6f);
		Assert.Equal(new Vector3(-4, 0, 0), follow.transform.position);
		Assert.Same(Controls.staticUnlockMaterial, target.renderer.material);
		Assert.Equal(Color.blue, target.renderer.material.color);
		LevelScene.Run(1.5f);
		Assert.Null(CameraFollow.Focus);
	}

	[Fact]
	public void LooksFollowTheirSources() {
		Host.Fresh();
		LevelScene scene = new LevelScene("w0_001", "w0_002", 30);
		scene.AddTile(0, 0).cubeSpecs.startCube = true;
		CubeSpecs jump = scene.AddTile(1, 0).cubeSpecs;
		jump.jumpcube = true;
		jump.jumpPosition = new Vector2(3, 0);
		scene.Activate();
		Engine.Step(0.1f);
		// The player cube is scaled to 1.1 while the music plays and back to 1 once it stops.
		Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), scene.controls.PlayerCube.transform.localScale);
		scene.music.Stop();
		Engine.Step(0.1f);
		Assert.Equal(new Vector3(1, 1, 1), scene.controls.PlayerCube.transform.localScale);
		// For a jump cube with jump position (3, 0), the first gizmo line ends at (3, -1, 0) and
		// is red.
		jump.gameObject.SendMessage("OnDrawGizmosSelected");
		Assert.Equal(new Vector3(3, -1, 0), Gizmos.lines[0].to);
		Assert.Equal(Color.red, Gizmos.lines[0].color);

		// The "ingame" menu fades the background to half alpha. "null" deactivates the background.
		scene.hudHandler.ShowMenu("ingame");
		LevelScene.Run(1.1f);
		Assert.Equal(0.5f, scene.hudHandler.fadeBackground.color.a, 3);
		scene.hudHandler.ShowMenu("null");
		LevelScene.Run(1.1f);
		Assert.False(scene.hudHandler.fadeBackground.gameObject.activeSelf);

		Screen.width = 512;
		GUIText label = new GameObject("label").AddComponent<GUIText>();
		label.fontSize = 40;
		label.pixelOffset = new Vector2(100, 50);
		GUIText shadow = Host.Make<GUIText>("shadow");
		shadow.gameObject.AddComponent<Shadow>().TextObject = label;
		GUIText offset = Host.Make<GUIText>("offset");
		offset.gameObject.AddComponent<multiplayerShadow>().pickFrom = label;
		// The assertions follow AddComponent with no engine step in between, so the resize is
		// expected to happen on add. At a screen width of 512 it halves the size: 40 becomes 20
		// and (100, 50) becomes (50, 25).
		label.gameObject.AddComponent<Resize>();
		Assert.Equal(20, label.fontSize);
		Assert.Equal(new Vector2(50, 25), label.pixelOffset);
		label.text = "hello";
		FollowObject follower = Host.Make<FollowObject>("follower");
		follower.target = label.transform;
		label.transform.position = new Vector3(1, 2, 3);
		Engine.Step(0.1f);
		Assert.Equal("hello", shadow.text);
		// The shadow copies the label's text. The offset copy takes the resized (50, 25) and
		// expects (52, 23). The follower takes the label's position.
		Assert.Equal(new Vector2(52, 23), offset.pixelOffset);
		Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);
	}

	[Fact]
	public void ColourCyclesBlendTheirLists() {
		Host.Fresh();
		ColorCycle cycle = Host.Make<ColorCycle>("cycle");
		cycle.pointLight = cycle.gameObject.AddComponent<Light>();
		cycle.background = Host.Make<GUITexture>("background");
		multiColorCycle multi = Host.Make<multiColorCycle>("multi");
		multi.pointLight = multi.gameObject.AddComponent<Light>();
		multi.background = Host.Make<GUITexture>("multiBackground");
		// multiColorCycle is only expected to blend with current set to true.
		multi.current = true;
		MenuColors menu = Host.Make<GUITexture>("menu").gameObject.AddComponent<MenuColors>();
		foreach (Color color in new[] { Color.red, Color.blue }) {
			cycle.colorcycle.Add(color);
			multi.colorcycle.Add(color);
			menu.colors.Add(color);
		}
		Engine.Step(0.1f);
		// After 2.6 s, the two cycles are expected exactly halfway between red and blue.
		// MenuColors is expected slightly nearer blue, at (0.48, 0, 0.52).
		Engine.Step(2.5f);
		Color half = new Color(0.5f, 0, 0.5f);
		Assert.Equal(half, cycle.pointLight.color);
		Assert.Equal(half, multi.background.color);
		Assert.Equal(new Color(0.48f, 0, 0.52f), menu.guiTexture.color);
	}
}
