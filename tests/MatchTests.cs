/*
 * Checks the two-player match. MatchScene wires a 3 x 3 level, a room, a connection handler and a
 * HUD into a loaded automatch scene. AndroidClient plays the opponent through OpponentJoins,
 * DeliverMessage, OpponentLeaves and RoomSetupFails, and keeps static records of sent messages,
 * unlocked achievements and steps. Moves travel as UTF-8 strings of the form pos|x|y|time;
 * SetPlayer takes them per sender id, and Level.Trigger marks which side holds a tile. The tests
 * follow a match from waiting through countdown, moves and scoring to the verdict, cover
 * disconnection and failed set-up, and end with which client the factory picks per platform.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

public class MatchTests {
	// A match scene on a 3 x 3 level: red starts at (0, 0), blue at (2, 2), both start cubes.
	class MatchScene {
		public Room room;
		public ConnectionHandler handler;
		public HUDHandler hud;
		public Level level;

		public MatchScene() {
			Host.Fresh();
			Application.SetLevels("automatch_0");
			// The match scene is loaded and stepped before its scripts are added, so they start
			// inside it.
			Application.LoadLevel("automatch_0");
			Engine.Step(0);
			Host.Make<GooglePlay>("GooglePlay");
			hud = Host.Hud("waiting", "finishmp", "disconnected");
			level = Host.Make<Level>("Level");
			level.triggerCube = Host.Make<MeshRenderer>("Trigger").gameObject;
			level.triggerCube.renderer.material = new Material();
			MeshRenderer tile = Host.Make<MeshRenderer>("Tile");
			tile.material = new Material();
			for (int x = 0; x < 3; x++) {
				for (int y = 0; y < 3; y++) {
					Level.cube cube = new Level.cube(new Vector2(x, y), tile.gameObject, level.transform);
					// Only (0, 0) and (2, 2) are start cubes; x == y would also take the centre,
					// which x != 1 leaves out.
					cube.cubeSpecs.startCube = x == y && x != 1;
					level.cubes.Add(cube);
				}
			}
			handler = Host.Make<ConnectionHandler>("Connection");
			handler.hudHandler = hud;
			handler.level = level;
			handler.redPlayer = Player(true, new Vector2(0, 0));
			handler.bluePlayer = Player(false, new Vector2(2, 2));
			handler.redName = Host.Make<GUIText>("redName");
			handler.blueName = Host.Make<GUIText>("blueName");
			handler.music = Host.Make<AudioSource>("music");
			handler.cameraFollow = Host.Make<CameraFollow>("CameraFollow");
			handler.cameraFollow.Player = handler.redPlayer.cube;
			handler.cameraFollow.Centerpoint = new GameObject("Centerpoint");
			Host.Make<Camera>("Camera", handler.cameraFollow.gameObject);
			handler.countDown = new GameObject("countDown");
			handler.counterText = Host.Make<GUIText>("counter");
			handler.redScoreText = Host.Make<GUIText>("redScore");
			handler.blueScoreText = Host.Make<GUIText>("blueScore");
			handler.verdictText = Host.Make<GUIText>("verdict");
			room = Host.Make<Room>("Room");
			room.hudHandler = hud;
			room.connectionHandler = handler;
			room.waitmusic = Host.Make<AudioSource>("waitmusic");
			// One frame runs the scripts' start-up, which brings up the "waiting" menu that
			// TwoPlayerMatch checks first.
			Engine.Step(LevelScene.Frame);
		}

		/// <summary>
		/// Each player is a cube with a child inside it and a colour cycle holding one colour and a
		/// light; the last and new positions both begin at the start tile.
		/// </summary>
		static ConnectionHandler.player Player(bool red, Vector2 start) {
			ConnectionHandler.player player = new ConnectionHandler.player();
			player.cube = new GameObject(red ? "red" : "blue");
			player.insideCube = new GameObject("inside");
			player.insideCube.transform.parent = player.cube.transform;
			player.colorCycle = player.cube.AddComponent<multiColorCycle>();
			player.colorCycle.pointLight = player.cube.AddComponent<Light>();
			player.colorCycle.colorcycle.Add(red ? Color.red : Color.blue);
			player.red = red;
			player.blue = !red;
			player.lastPosition = start;
			player.newPosition = start;
			return player;
		}

		public Level.cube Cube(float x, float y) {
			// Matches on location through Vector2 ==, which allows a difference below 1e-5.
			return level.cubes.Find(c => c.location == new Vector2(x, y));
		}

		// Joins the match as self against a participant, and runs to the end of the countdown.
		public void Start(string self) {
			// Participants "a" and "b" are set up, and self picks which one this device plays; 3.1
			// s then runs past the end of the countdown.
			handler.SetStart(new Participant("a", "Ann"), new Participant("b", "Bob"), self);
			handler.play = true;
			LevelScene.Run(3.1f);
		}
	}

	static byte[] Bytes(string message) {
		return Encoding.UTF8.GetBytes(message);
	}

	[Fact]
	public void TwoPlayerMatch() {
		MatchScene scene = new MatchScene();
		Assert.True(Host.Shows(scene.hud, "waiting"));
		AndroidClient.OpponentJoins("remote", "Rival");
		Assert.False(HUDHandler.showingMenu);
		// The countdown reads 3 at 0.5 s, 2 at 1.5 s and GO! at 3.1 s.
		LevelScene.Run(0.5f);
		Assert.Equal("3", scene.handler.counterText.text);
		LevelScene.Run(1);
		Assert.Equal("2", scene.handler.counterText.text);
		LevelScene.Run(1.6f);
		Assert.Equal("GO!", scene.handler.counterText.text);
		Assert.Equal("Player", scene.handler.redName.text);
		Assert.Equal("Rival", scene.handler.blueName.text);

		Input.SetKey(KeyCode.RightArrow, true);
		// One second of holding right is two rolls, (0, 0) to (2, 0), and each sends one message;
		// the first carries x 1, y 0.
		LevelScene.Run(1);
		Input.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(new Vector3(2, 0, 0), scene.handler.redPlayer.cube.transform.position);
		Assert.Equal(2, AndroidClient.sent.Count);
		Assert.StartsWith("pos|1|0|", Encoding.UTF8.GetString(AndroidClient.sent[0]));
		Assert.True(scene.Cube(2, 0).usedred);

		// The opponent's message moves blue from (2, 2) to (2, 1), which shows as world position
		// (2, 0, 1). Blue's name label follows the cube's screen x.
		AndroidClient.DeliverMessage(Bytes("pos|2|1|4.5"));
		LevelScene.Run(1);
		Assert.Equal(new Vector3(2, 0, 1), scene.handler.bluePlayer.cube.transform.position);
		Assert.True(scene.Cube(2, 1).usedblue);
		Vector3 label = Camera.main.WorldToScreenPoint(scene.handler.bluePlayer.cube.transform.position);
		Assert.Equal(label.x, scene.handler.blueName.pixelOffset.x, 3);

		// Time then runs out. Red holds two tiles, so it has 20 points against blue's 10; the
		// match is won, the finish menu shows, an achievement is unlocked and another takes one
		// step, and the room is empty.
		LevelScene.Run(30);
		Assert.Equal("20", scene.handler.redScoreText.text);
		Assert.Equal("10", scene.handler.blueScoreText.text);
		Assert.Equal("YOU WON", scene.handler.verdictText.text);
		Assert.True(Host.Shows(scene.hud, "finishmp"));
		Assert.Contains("YOUR_ACHIEVEMENT_ID_1", AndroidClient.unlocked);
		Assert.Equal(1, AndroidClient.steps["YOUR_ACHIEVEMENT_ID_4"]);
		Assert.Empty(PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants());
	}

	[Fact]
	public void OpponentLeavingEndsTheMatch() {
		MatchScene scene = new MatchScene();
		MenuButtonMP back = Host.Button<MenuButtonMP>("back");
		back.textObject = back.guiText;
		AndroidClient.OpponentJoins("remote", "Rival");
		LevelScene.Run(3.5f);
		// When the opponent leaves mid-match, the disconnected menu shows, play stops and the room
		// is left.
		AndroidClient.OpponentLeaves();
		Assert.True(Host.Shows(scene.hud, "disconnected"));
		Assert.False(scene.handler.ingame);
		Assert.Empty(PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants());
		Host.Click(back);
		Engine.Step(0);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void FailedRoomSetupShowsDisconnected() {
		MatchScene scene = new MatchScene();
		AndroidClient.RoomSetupFails();
		Assert.True(Host.Shows(scene.hud, "disconnected"));
		Assert.False(Host.Shows(scene.hud, "waiting"));
	}

	[Fact]
	public void SetPlayerTakesOnlyTheOpponentsMovesOnTheLevel() {
		MatchScene scene = new MatchScene();
		scene.Start("a");
		// Each of these is refused: a non-number x, a wrong tag, a missing time, NaN, Infinity,
		// and x 5, which is off the 3 x 3 level.
		foreach (string message in new[] { "pos|x|1|5", "move|1|1|5", "pos|1|1", "pos|NaN|1|5", "pos|1|Infinity|5", "pos|5|1|5" }) {
			scene.handler.SetPlayer("b", Bytes(message));
		}
		// Messages naming self ("a") or an unknown sender ("c") are ignored, even though (1, 1) is
		// a valid tile.
		scene.handler.SetPlayer("a", Bytes("pos|1|1|5"));
		scene.handler.SetPlayer("c", Bytes("pos|1|1|5"));
		LevelScene.Run(0.5f);
		Assert.Equal(new Vector3(2, 0, 2), scene.handler.bluePlayer.cube.transform.position);
		Assert.Equal(new Vector3(0, 0, 0), scene.handler.redPlayer.cube.transform.position);
		Assert.False(scene.Cube(1, 1).usedred || scene.Cube(1, 1).usedblue);
		// A well-formed message from the opponent then moves blue to (1, 2).
		scene.handler.SetPlayer("b", Bytes("pos|1|2|5"));
		LevelScene.Run(0.5f);
		Assert.Equal(new Vector3(1, 0, 2), scene.handler.bluePlayer.cube.transform.position);
	}

	[Fact]
	public void TriggerKeepsTheLatestTime() {
		MatchScene scene = new MatchScene();
		// A tile goes to the side with the later time: blue at 3 loses to red at 5, and blue at 7
		// takes the tile.
		scene.level.Trigger(true, false, new Vector2(1, 0), 5);
		scene.level.Trigger(false, true, new Vector2(1, 0), 3);
		Assert.True(scene.Cube(1, 0).usedred && !scene.Cube(1, 0).usedblue);
		scene.level.Trigger(false, true, new Vector2(1, 0), 7);
		Assert.True(!scene.Cube(1, 0).usedred && scene.Cube(1, 0).usedblue);
		Color start = scene.Cube(0, 0).cubeObject.renderer.material.color;
		// A start cube is never claimed, and its colour is unchanged a second later.
		scene.level.Trigger(true, false, new Vector2(0, 0), 9);
		LevelScene.Run(1);
		Assert.False(scene.Cube(0, 0).usedred);
		Assert.Equal(start, scene.Cube(0, 0).cubeObject.renderer.material.color);
	}

	[Fact]
	public void VerdictForEachSide() {
		string[] verdicts = new string[5];
		int i = 0;
		// Each code is the self id, then red's tile count, then blue's. Self "a" plays red and "b"
		// blue, so "a21" is a win for a and "b21" a loss for b; equal counts give DRAW.
		foreach (string match in new[] { "a21", "a12", "b21", "b12", "b11" }) {
			MatchScene scene = new MatchScene();
			scene.Start(match.Substring(0, 1));
			// A digit character minus '0' gives its number, e.g. '2' - '0' = 2. Red claims (1, 0)
			// and (2, 0); blue claims (0, 1) and (1, 1).
			for (int red = 0; red < match[1] - '0'; red++) {
				scene.level.Trigger(true, false, new Vector2(1 + red, 0), 1);
			}
			for (int blue = 0; blue < match[2] - '0'; blue++) {
				scene.level.Trigger(false, true, new Vector2(blue, 1), 1);
			}
			// Setting a tiny remaining time lets the next frame end the match and write the
			// verdict.
			scene.handler.gameTime = 0.01f;
			Engine.Step(LevelScene.Frame);
			verdicts[i++] = scene.handler.verdictText.text;
		}
		Assert.Equal(new[] { "YOU WON", "YOU LOST", "YOU LOST", "YOU WON", "DRAW" }, verdicts);
	}

	[Fact]
	public void ClientFactoryGivesTheEditorTheDummy() {
		Host.Fresh();
		Application.isEditor = true;
		Assert.IsType<DummyClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient());
		PlayGamesPlatform.Activate();
		// Starts as true, so the false asserted below shows the editor's client answered the
		// callback with failure and recorded nothing.
		bool reported = true;
		Social.ReportProgress("credits", 100, success => reported = success);
		Assert.False(reported);
		Assert.Empty(AndroidClient.unlocked);

		Application.isEditor = false;
		Application.platform = RuntimePlatform.IPhonePlayer;
		// Outside the editor, the iPhone platform is also given AndroidClient, which turns
		// progress 100 into an unlock and counts increments as steps.
		Assert.IsType<AndroidClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient());
		PlayGamesPlatform.Activate();
		Social.ReportProgress("credits", 100, success => reported = success);
		((PlayGamesPlatform)Social.Active).IncrementAchievement("jumps", 2, success => { });
		Assert.True(reported);
		Assert.Contains("credits", AndroidClient.unlocked);
		Assert.Equal(2, AndroidClient.steps["jumps"]);
	}
}
