// Test helpers: a fresh engine and game state per test, and objects built as a scene builds them.
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host {
	// A new run of the game: empty scene, new device, and the scripts' static state as at launch.
	public static void Fresh() {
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

	public static T Make<T>(string name, GameObject parent = null) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go.AddComponent<T>();
	}

	public static void Run(float seconds) {
		LevelScene.Run(seconds);
	}
}
