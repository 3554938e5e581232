using UnityEngine;
using Xunit;

public class LevelTests {
	LevelScene Level(float maxScore = 30) {
		Host.Fresh();
		LevelScene scene = new LevelScene("w0_001_intro", "w0_002", maxScore);
		scene.AddTile(0, 0).cubeSpecs.startCube = true;
		scene.AddTile(1, 0);
		scene.AddTile(2, 0);
		return scene;
	}

	[Fact]
	public void RollingOverTilesScoresAndFinishes() {
		LevelScene scene = Level();
		scene.AddTile(2, 1);
		scene.AddTile(2, 2).cubeSpecs.endCube = true;
		scene.Activate();
		Host.Run(1);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(10, scene.scoreHandler.points);
		Assert.Equal(new Color(0.9f, 0.3f, 0.3f, 0.8f), scene.levelData.cubes[1].cubeObject.renderer.material.color);
		LevelScene.Press(KeyCode.LeftArrow);
		LevelScene.Press(KeyCode.RightArrow);
		Assert.Equal(0, scene.scoreHandler.points);
		LevelScene.Press(KeyCode.DownArrow);
		Assert.Equal(new Vector3(1, 0, 0), scene.controls.transform.position);
		foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.UpArrow }) {
			LevelScene.Press(key);
		}
		Assert.Equal(20, scene.scoreHandler.points);
		Host.Run(4);
		Assert.True(scene.hudHandler.menuList[0].show);
		Assert.Equal("w0_002", PlayerPrefs.GetString("progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("w0_001_intro"));
		Assert.Equal("20", scene.scoreHandler.scoreText.text);
	}
}
