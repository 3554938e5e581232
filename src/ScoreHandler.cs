/*
 * Tracks a level's points and ends the level in two stages. InitiateFinish hides the stars, shows
 * the finish menu and saves progress; Update then waits for HUDHandler.animationProgress to reach
 * 1 and calls Finish. Finish reports an optional achievement, shows up to three stars and stores
 * the best star count under the scene name. After that, Update counts the shown score up from 0.
 */
using UnityEngine;
using System;
using SmartLocalization;

public class ScoreHandler : MonoBehaviour {
	
	public float maxscore = 100f;
	public float points = 0f;
	public string nextlevel = "w0_001_intro";
	public Star star1;
	public Star star2;
	public Star star3;
	public HUDHandler hudHandler;
	public GUIText scoreText;
	
	private int starCount = 0;
	private bool finished = false;
	public bool unlockAchievement = false;
	public string achievementId;
	
	private float progress = 0f;
	
	private bool initiated = false;

	public void Add(int p) {
		points += p;
	}
	
	public void Remove(int p) {
		points -= p;
	}
	
	private void Start () {

    }
	
	private void Update () {
		
		if (finished) {
			// With no stars, a one-second timer paces the count-up; otherwise it follows the mean
			// animation progress of the shown stars.
			if (starCount == 0) { 
				if(progress < 1.0f){
					progress += Time.deltaTime;
				}
				else if (progress != 1.0f) {
					progress = 1.0f;
				}
			}
			else if (starCount == 1) {
				progress = star1.animationProgress;
			}
			else if (starCount == 2) {
				progress = (star1.animationProgress + star2.animationProgress)/2;
			}
			else if (starCount == 3) {
				progress = (star1.animationProgress + star2.animationProgress + star3.animationProgress)/3;
			}
			

			
			scoreText.text = Mathf.RoundToInt(Mathf.Lerp(0, points, progress)).ToString();
		}
		else if (initiated) {
			if (hudHandler.animationProgress == 1f) {
				Finish();
			}
		}
	}
	
	public int GetStars() {
		
		int stars = 0;
		
		// The thresholds are strict: with maxscore 100, 51 points gives one star and 76 gives two,
		// and a third star needs more than 100, so exactly 100 earns two.
		if (points > maxscore/2f) {
			stars += 1;
		}
		
		if (points > (maxscore/4f*3f)) {
			stars += 1;
		}
		
		if (points > maxscore) {
			stars += 1;
		}
		
		return (stars);
		
	}
	
	public void InitiateFinish() {
		
		star1.Hide();
		star2.Hide();
		star3.Hide();
		scoreText.text = "0";
		
		initiated = true;
		
		hudHandler.ShowMenu("finish");
		
		//Separate world values from level values
		if (nextlevel != "ending") {
			// A nextlevel containing world is saved as world progress and handed to the menu;
			// otherwise the level is saved as progress only if it has no star record yet.
			if (nextlevel.Contains("world")) {
				PlayerPrefs.SetString("worldprogress", nextlevel);
				MenuHandler.showWorld = nextlevel;
				PlayerPrefs.Save();
			}
			else if (PlayerPrefs.HasKey(nextlevel) == false) {
				PlayerPrefs.SetString("progress", nextlevel);
				PlayerPrefs.Save();
			}
		}
		
		CameraFollow.totalCam = true;
	}
	
	public void Finish () {
		
		if (GooglePlay.authenticated && unlockAchievement == true) {
			Social.ReportProgress(achievementId, 100f, (bool success) => {
			});
		}
		
		finished = true;
		starCount = GetStars();
		
		if (starCount > 0) {
			star1.Show();
		}
		if (starCount > 1) {
			star2.Show();
		}
		if (starCount > 2) {
			star3.Show();
		}
		
		string level = Application.loadedLevelName;
		
		// A stored star count is overwritten only by a higher one.
		if (PlayerPrefs.HasKey(level)) {
			if (PlayerPrefs.GetInt(level) < starCount) {
				PlayerPrefs.SetInt(level, starCount);
				PlayerPrefs.Save();
			}
		}
		else {
			PlayerPrefs.SetInt(level, starCount);
			PlayerPrefs.Save();
		}
	}
}
