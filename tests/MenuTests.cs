/*
 * Scripted checks of the menu scene, with MenuScene, Host and Engine standing in for the running
 * game. Each test builds a fresh MenuScene, wires any button's menuHandler, hierarchy or
 * textObject by hand, advances time with Engine.Step or LevelScene.Run, and then asserts on page
 * visibility, positions, feedback text or the loaded level. Several tests write static fields such
 * as MenuHandler.lastMenupage, GooglePlay.authenticated, Application.platform and PlayerPrefs
 * keys. Their expectations therefore depend on that shared state as each test sets it.
 */
using GooglePlayGames;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void PageButtonSlidesItsPageIn() {
		// The first step lets the handler pick its opening page, which is expected to be "start".
		MenuScene scene = new MenuScene();
		Engine.Step(0.1f);
		Assert.True(scene.Page("start").show);
		// Half a second into the slide, the incoming page is expected at y 0.5 and the outgoing
		// one at y -0.5. After a further second of level time, the new page rests at the origin
		// and the old page is deactivated.
		scene.Open("menu");
		Engine.Step(0.5f);
		Assert.Equal(new Vector3(0, 0.5f, 0), scene.Page("menu").pageObject.transform.localPosition);
		Assert.Equal(new Vector3(0, -0.5f, 0), scene.Page("start").pageObject.transform.localPosition);
		LevelScene.Run(1);
		Assert.Equal(Vector3.zero, scene.Page("menu").pageObject.transform.localPosition);
		Assert.False(scene.Page("start").pageObject.activeSelf);
		Assert.Equal("menu", MenuHandler.lastMenupage);
		// Opening "world" records "single" as the last page rather than "world" itself.
		scene.Open("world");
		Assert.Equal("single", MenuHandler.lastMenupage);

		PageButton button = Host.Button<PageButton>("grey");
		button.menuHandler = scene.handler;
		button.pageName = "multi";
		button.textObject = button.guiText;
		Engine.Step(0.1f);
		// The first click comes while the label is grey (0.5, 0.5, 0.5). The second comes while it
		// is red and disabled. The "multi" page must stay hidden after both clicks.
		button.textObject.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		Host.Click(button);
		button.textObject.color = Color.red;
		button.textObject.enabled = false;
		Host.Click(button);
		Assert.False(scene.Page("multi").show);
	}

	/// <summary>
	/// Builds the shared sign-in setup: a GooglePlay object tied to the scene's handler and a
	/// StartButton pointing at it. One step is taken before returning so their start-up code has
	/// run.
	/// </summary>
	StartButton SignInScene(MenuScene scene) {
		GooglePlay googlePlay = Host.Make<GooglePlay>("GooglePlay");
		googlePlay.menuHandler = scene.handler;
		StartButton button = Host.Button<StartButton>("signin");
		button.googlePlay = googlePlay;
		button.textObject = button.guiText;
		Engine.Step(0.1f);
		return button;
	}

	[Fact]
	public void SignInShowsTheMenu() {
		MenuScene scene = new MenuScene();
		StartButton button = SignInScene(scene);
		// After setup the active social platform must be the Play Games one, and the same instance
		// is kept for the check below.
		Assert.IsType<PlayGamesPlatform>(Social.Active);
		object platform = Social.Active;
		Host.Click(button);
		Assert.True(GooglePlay.authenticated);
		Assert.True(scene.Page("menu").show);
		Assert.False(scene.Page("connecting").show);
		// A second GooglePlay object, as a later scene would create, must not replace the platform
		// already activated.
		Host.Make<GooglePlay>("GooglePlay in the next scene");
		Engine.Step(0.1f);
		Assert.Same(platform, Social.Active);
	}

	[Fact]
	public void SignInRefusedOrInTheEditorGoesOffline() {
		// Two passes. The first has sign-in refused outside the editor. The second allows sign-in
		// but runs as the editor. Both must end on the "offline" page unauthenticated. Both
		// statics are written on every pass, so the second pass clears the refusal set by the
		// first.
		foreach (bool editor in new[] { false, true }) {
			MenuScene scene = new MenuScene();
			AndroidClient.refuseSignIn = !editor;
			Application.isEditor = editor;
			Host.Click(SignInScene(scene));
			Assert.False(GooglePlay.authenticated);
			Assert.True(scene.Page("offline").show);
		}
	}

	[Fact]
	public void ResumeStartsTheSavedLevel() {
		MenuScene scene = new MenuScene();
		// Saved progress "w1_002" should give the feedback "world 1 - level 2" and, after loading,
		// a scene of that exact name.
		PlayerPrefs.SetString("progress", "w1_002");
		ResumeButton button = Host.Button<ResumeButton>("resume");
		button.menuHandler = scene.handler;
		button.textObject = button.guiText;
		button.textObject.text = "Continue";
		Engine.Step(0.1f);
		// With progress saved, the label text set before start-up ("Continue") is left untouched.
		Assert.Equal("Continue", button.textObject.text);
		Host.Click(button);
		Assert.Equal("world 1 - level 2", scene.handler.levelFeedback.text);
		// The three runs total 3.2 s. By 1.5 s the loading page is shown at the origin. By 2.7 s
		// the menu music is below half volume and the black fade is over half opaque. At 3.2 s the
		// level has loaded and the "Menu" object is gone.
		LevelScene.Run(1.5f);
		Assert.True(scene.handler.loadingPage.activeSelf);
		Assert.Equal(Vector3.zero, scene.handler.loadingPage.transform.localPosition);
		LevelScene.Run(1.2f);
		Assert.True(scene.handler.menuMusic.audio.volume < 0.5f);
		Assert.True(scene.handler.fadeblack.color.a > 0.5f);
		LevelScene.Run(0.5f);
		Assert.Equal("w1_002", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Menu"));
	}

	[Fact]
	public void NewGameStartsTheFirstLevel() {
		MenuScene scene = new MenuScene();
		ResumeButton button = Host.Button<ResumeButton>("resume");
		button.menuHandler = scene.handler;
		button.textObject = button.guiText;
		Engine.Step(0.1f);
		// With no progress written in this test, the button is expected to label itself "New game"
		// and start the intro level.
		Assert.Equal("New game", button.textObject.text);
		Host.Click(button);
		Assert.Equal("loading level", scene.handler.levelFeedback.text);
		LevelScene.Run(3.2f);
		Assert.Equal("w0_001_intro", Application.loadedLevelName);
	}

	[Fact]
	public void WorldAndLevelSelect() {
		MenuScene scene = new MenuScene();
		// Progress "w1_003" with scores 3 and 1 on the first two levels is expected to show
		// "Progress 2 / 4" for world 1.
		PlayerPrefs.SetString("progress", "w1_003");
		PlayerPrefs.SetInt("w1_001", 3);
		PlayerPrefs.SetInt("w1_002", 1);
		WorldLevelArrow previous = Arrow(scene, true, false);
		WorldLevelArrow next = Arrow(scene, true, true);
		Engine.Step(0.1f);
		scene.Open("world");
		Assert.Equal("World 1", scene.hierarchy.worldName.text);
		Assert.Equal("Progress 2 / 4", scene.hierarchy.worldProgress.text);
		Engine.Step(0.1f);
		Assert.False(previous.textObject.enabled);
		// On world index 0 the previous arrow is disabled, so clicking it keeps currentWorld at 0.
		Host.Click(previous);
		Assert.Equal(0, scene.hierarchy.currentWorld);
		// World 2 is locked here, so the hierarchy shows "Locked" and disables world selection.
		// After a step the next arrow is disabled and previous is enabled again.
		Host.Click(next);
		Assert.Equal("World 2", scene.hierarchy.worldName.text);
		Assert.Equal("Locked", scene.hierarchy.worldProgress.text);
		Assert.False(scene.hierarchy.worldSelect.enabled);
		Engine.Step(0.1f);
		Assert.False(next.textObject.enabled);
		Assert.True(previous.textObject.enabled);
		Host.Click(previous);

		WorldLevelArrow nextLevel = Arrow(scene, false, true);
		StartSelectedLevel start = Host.Button<StartSelectedLevel>("start level");
		start.levelHierarchy = scene.hierarchy;
		start.menuHandler = scene.handler;
		start.textObject = start.guiText;
		scene.Open("level");
		Assert.Equal("level 1", scene.hierarchy.lvlName.text);
		Assert.True(scene.hierarchy.star3.enabled);
		// Level 1 holds score 3 and shows the third star. Level 2 holds score 1 and shows only the
		// first star.
		Host.Click(nextLevel);
		Assert.Equal("level 2", scene.hierarchy.lvlName.text);
		Assert.True(scene.hierarchy.star1.enabled);
		Assert.False(scene.hierarchy.star2.enabled);
		// Two more clicks reach level 4, which is expected to show as locked. Starting it leaves
		// the feedback text empty.
		Host.Click(nextLevel);
		Host.Click(nextLevel);
		Assert.True(scene.hierarchy.lvlLocked.enabled);
		Host.Click(start);
		Assert.Equal(string.Empty, scene.handler.levelFeedback.text);
		// SetLevel takes a zero-based index, so 2 selects level 3, the saved progress level, which
		// then starts and loads "w1_003".
		scene.hierarchy.SetLevel(2);
		Host.Click(start);
		Assert.Equal("world 1 - level 3", scene.handler.levelFeedback.text);
		LevelScene.Run(3.2f);
		Assert.Equal("w1_003", Application.loadedLevelName);
	}

	/// <summary>
	/// Creates one arrow. The world and level flags are set as complements, as are next and
	/// previous, so each arrow moves along exactly one axis in exactly one direction. The arrow's
	/// own GUITexture serves as its textObject, with a separate shadow texture.
	/// </summary>
	static WorldLevelArrow Arrow(MenuScene scene, bool world, bool next) {
		WorldLevelArrow arrow = Host.Button<WorldLevelArrow>("arrow");
		arrow.levelHierarchy = scene.hierarchy;
		arrow.world = world;
		arrow.level = !world;
		arrow.next = next;
		arrow.previous = !next;
		arrow.textObject = arrow.guiTexture;
		arrow.textObjectShadow = Host.Make<GUITexture>("arrow shadow");
		return arrow;
	}

	[Fact]
	public void CheckProgressReadsThePlayersProgress() {
		MenuScene scene = new MenuScene();
		// With no progress set, only world 1 and its first level are expected unlocked.
		scene.hierarchy.CheckProgress();
		Assert.True(scene.hierarchy.Worlds[0].unlocked && scene.hierarchy.Worlds[0].levels[0].unlocked);
		Assert.False(scene.hierarchy.Worlds[0].levels[1].unlocked || scene.hierarchy.Worlds[1].unlocked);

		// Progress "w1_004" with scores 3 and 1 gives an average of (3 + 1) / 2 = 2. Levels 1, 2
		// and 4 unlock, and level 3 stays locked. World 2 stays locked because no world progress
		// has been written yet.
		PlayerPrefs.SetString("progress", "w1_004");
		PlayerPrefs.SetInt("w1_001", 3);
		PlayerPrefs.SetInt("w1_002", 1);
		scene.hierarchy.CheckProgress();
		LevelHierarchy.world first = scene.hierarchy.Worlds[0];
		Assert.Equal(2f, first.average);
		Assert.Equal(new[] { true, true, false, true }, first.levels.ConvertAll(l => l.unlocked).ToArray());
		Assert.Equal(1, first.levels[1].score);
		Assert.False(scene.hierarchy.Worlds[1].unlocked);

		// Writing "world_2" as world progress unlocks world 2 and its first level, with an average
		// of 0 since it has no scores.
		PlayerPrefs.SetString("worldprogress", "world_2");
		scene.hierarchy.CheckProgress();
		Assert.True(scene.hierarchy.Worlds[1].unlocked && scene.hierarchy.Worlds[1].levels[0].unlocked);
		Assert.Equal(0f, scene.hierarchy.Worlds[1].average);
		scene.hierarchy.SetWorld(1);
		Assert.Equal("Progress 0 / 2", scene.hierarchy.worldProgress.text);
	}

	[Fact]
	public void MenuRemembersItsPage() {
		MenuScene scene = new MenuScene();
		// A remembered page set before start-up is reopened on the first step.
		MenuHandler.lastMenupage = "multi";
		Engine.Step(0.1f);
		Assert.True(scene.Page("multi").show);
		// Starting a level leaves the remembered page alone. Showing "level" stores "single".
		scene.handler.StartLevel("w1_001", "loading level");
		Assert.Equal("multi", MenuHandler.lastMenupage);
		scene.handler.ShowPage("level");
		Assert.Equal("single", MenuHandler.lastMenupage);

		scene = new MenuScene();
		PlayerPrefs.SetString("progress", "w2_001");
		PlayerPrefs.SetString("worldprogress", "world_2");
		// showWorld makes start-up open the world page on world 2 and is then cleared to an empty
		// string.
		MenuHandler.showWorld = "world_2";
		Engine.Step(0.1f);
		Assert.True(scene.Page("world").show);
		Assert.Equal("World 2", scene.hierarchy.worldName.text);
		Assert.Equal(string.Empty, MenuHandler.showWorld);
	}

	[Fact]
	public void MultiplayerButtonOpensTheMatchPage() {
		MenuScene scene = new MenuScene();
		MultiplayerButton multi = Host.Button<MultiplayerButton>("multi");
		multi.menuHandler = scene.handler;
		multi.textObject = multi.guiText;
		AutomatchButton automatch = Host.Button<AutomatchButton>("automatch");
		automatch.menuHandler = scene.handler;
		automatch.textObject = automatch.guiText;
		Engine.Step(0.1f);
		Host.Click(multi);
		Assert.True(scene.Page("multi").show);
		// A grey automatch label blocks the click: the colour stays grey and no "automatch"
		// feedback appears.
		automatch.textObject.color = new Color(0.5f, 0.5f, 0.5f, 1);
		Engine.Step(0.1f);
		Host.Click(automatch);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), automatch.textObject.color);
		Assert.NotEqual("automatch", scene.handler.levelFeedback.text);
		automatch.textObject.color = new Color(1, 1, 1, 1);
		// The expected scene is taken from the current minute: 0 or 41–59 gives "automatch_0",
		// 21–40 gives "automatch_1", and 1–20 gives "automatch_2". For example, minute 30 expects
		// "automatch_1".
		int minute = System.DateTime.Now.Minute;
		Host.Click(automatch);
		string level = minute > 40 || minute == 0 ? "automatch_0" : (minute > 20 ? "automatch_1" : "automatch_2");
		Assert.Equal("automatch", scene.handler.levelFeedback.text);
		LevelScene.Run(3.2f);
		Assert.Equal(level, Application.loadedLevelName);
	}

	[Fact]
	public void MultiplayerButtonIsGreyOnTouchUntilSignedIn() {
		MenuScene scene = new MenuScene();
		// On Android without sign-in, the multiplayer label turns grey and a tap does not open the
		// page. Once authenticated is set and a step passes, the label turns white and the same
		// tap opens "multi".
		Application.platform = RuntimePlatform.Android;
		MultiplayerButton multi = Host.Button<MultiplayerButton>("multi");
		multi.menuHandler = scene.handler;
		multi.textObject = multi.guiText;
		Engine.Step(0.1f);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), multi.textObject.color);
		Host.Tap(new Vector2(10, 10));
		Assert.False(scene.Page("multi").show);
		GooglePlay.authenticated = true;
		Engine.Step(0.1f);
		Assert.Equal(new Color(1, 1, 1, 1), multi.textObject.color);
		Host.Tap(new Vector2(10, 10));
		Assert.True(scene.Page("multi").show);
	}
}
