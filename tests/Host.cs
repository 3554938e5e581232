// Test helpers: a fresh engine and game state per test, and the menu scene built as the engine
// builds it, with its pages, level hierarchy and buttons.
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	// A new run of the game: empty scene, new device, and the scripts' static state as at launch.
	public static void Fresh() {
		// Tests run one at a time (parallelization is switched off for the assembly above), so
		// these shared statics can be put back here without another test reading them mid-run. Any
		// new static that a script keeps between scenes needs a line here, or its value leaks into
		// the next test.
		Engine.Reset();
		AndroidClient.Reset();
		GooglePlay.authenticated = false;
		GooglePlay.activated = false;
		HUDHandler.showingMenu = false;
		MenuHandler.lastMenupage = "start";
		MenuHandler.showWorld = string.Empty;
		Controls.focusactive = false;
		Tutorial.showingHint = false;
		Tutorial.onBlack = false;
	}

	/// <summary>
	/// Creates a named object, optionally parented, and adds one component of type T. The object is
	/// reached afterwards through the returned component's gameObject.
	/// </summary>
	public static T Make<T>(string name, GameObject parent = null) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}

	// A button: a label with its hit box.
	public static T Button<T>(string name) where T : Component {
		// The hit box is 100 by 40 pixels with no offset from the object's position, which
		// GUITexture.HitTest reads in screen fractions.
		GUITexture box = Make<GUITexture>(name);
		box.pixelInset = new Rect(0, 0, 100, 40);
		// Gives the button a guiText, so callers can hand button.guiText to the script's
		// textObject.
		box.gameObject.AddComponent<GUIText>();
		return box.gameObject.AddComponent<T>();
	}

	public static void Click(Component button) {
		// Sends OnMouseUp straight to the object, so the hit box and touch input are bypassed.
		button.gameObject.SendMessage("OnMouseUp");
	}

	// A touch that begins and ends on the point over two frames.
	public static void Tap(Vector2 point) {
		// Began and Ended each last one frame, so a script that reacts only on one phase still
		// sees it.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended }) {
			Input.touches = new[] { new Touch { position = point, phase = phase } };
			Engine.Step(LevelScene.Frame);
		}
		// Cleared afterwards so later frames see no touch at all.
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// Every name gets its own menu entry and object, left with the default show flag. Hud stores
	/// the entries so that Shows can look them up.
	/// </summary>
	public static HUDHandler Hud(params string[] menus) {
		HUDHandler hud = Make<HUDHandler>("HUD");
		hud.fadeBackground = Make<GUITexture>("Fade");
		foreach (string name in menus) {
			HUDHandler.menu menu = new HUDHandler.menu();
			menu.name = name;
			menu.menuObject = new GameObject(name);
			hud.menuList.Add(menu);
		}
		return hud;
	}

	public static bool Shows(HUDHandler hud, string name) {
		// The name must be one passed to Hud; Find gives no entry for any other name.
		return hud.menuList.Find(m => m.name == name).show;
	}
}

class MenuScene {
	public MenuHandler handler;
	public LevelHierarchy hierarchy;

	// World 1 holds w1_001 to w1_004, world 2 holds w2_001 and w2_002.
	public MenuScene() {
		Host.Fresh();
		// Registers the level names that the menu can load: the intro first, then both worlds'
		// levels, then the three automatch scenes.
		Application.SetLevels("w0_001_intro", "w1_001", "w1_002", "w1_003", "w1_004", "w2_001", "w2_002", "automatch_0", "automatch_1", "automatch_2");
		handler = Host.Make<MenuHandler>("Menu");
		// Pages are added in this order, each as a child of the handler's object.
		foreach (string name in new[] { "start", "menu", "connecting", "offline", "single", "world", "level", "multi" }) {
			MenuHandler.page page = new MenuHandler.page();
			page.pageName = name;
			page.pageObject = new GameObject(name);
			page.pageObject.transform.parent = handler.transform;
			handler.Pages.Add(page);
		}
		handler.loadingPage = new GameObject("loading");
		handler.levelFeedback = Host.Make<GUIText>("feedback");
		handler.levelFeedbackShadow = Host.Make<GUIText>("feedbackShadow");
		handler.fadeblack = Host.Make<GUITexture>("fadeblack");
		handler.menuMusic = Host.Make<AudioSource>("menuMusic").gameObject;

		hierarchy = Host.Make<LevelHierarchy>("Hierarchy");
		handler.levelHierarchy = hierarchy;
		hierarchy.Worlds.Add(World("world_1", 4));
		hierarchy.Worlds.Add(World("world_2", 2));
		hierarchy.worldName = Host.Make<GUIText>("worldName");
		hierarchy.worldProgress = Host.Make<GUIText>("worldProgress");
		hierarchy.worldSelect = Host.Make<GUIText>("worldSelect");
		hierarchy.lvlName = Host.Make<GUIText>("lvlName");
		hierarchy.lvlSelect = Host.Make<GUIText>("lvlSelect");
		hierarchy.lvlLocked = Host.Make<GUIText>("lvlLocked");
		hierarchy.star1 = Host.Make<GUITexture>("star1");
		hierarchy.star2 = Host.Make<GUITexture>("star2");
		hierarchy.star3 = Host.Make<GUITexture>("star3");
	}

	static LevelHierarchy.world World(string name, int levels) {
		LevelHierarchy.world world = new LevelHierarchy.world();
		world.worldname = name;
		for (int i = 1; i <= levels; i++) {
			LevelHierarchy.level level = new LevelHierarchy.level();
			// Example: "world_2".Substring(6) is "2", so level 1 becomes "w2_001"; the fixed "_00"
			// only gives three-digit names for up to 9 levels.
			level.scene = "w" + name.Substring(6) + "_00" + i;
			world.levels.Add(level);
		}
		return world;
	}

	public MenuHandler.page Page(string name) {
		return handler.Pages.Find(p => p.pageName == name);
	}

	// Clicks a page button for the page.
	public void Open(string page) {
		PageButton button = Host.Button<PageButton>("to " + page);
		button.menuHandler = handler;
		button.pageName = page;
		button.textObject = button.guiText;
		// A frame passes between creating the button and clicking it, as it would for a button
		// already placed in a scene.
		Engine.Step(LevelScene.Frame);
		Host.Click(button);
	}
}
