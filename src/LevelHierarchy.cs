using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Menu-side model of worlds and levels; CheckProgress rebuilds unlock state and averages from
/// PlayerPrefs, and the Set methods push it to the GUI.
/// </summary>
public class LevelHierarchy : MonoBehaviour {

	//manually add the scenes in the levelhierarchy.
	[System.Serializable]
	public class world{
		public Color backgroundColor;
		public string worldname = "world_1";
		public bool unlocked;
		public float average;
		public List<level> levels = new List<level>();
	}

	[System.Serializable]
	public class level{
		public string scene;
		public int score;
		public bool unlocked;
	}

	public List<world> Worlds = new List<world>();

	public int currentWorld;
	public int currentLevel;

	public GUIText worldName;
	public GUIText worldProgress;
	public GUIText worldSelect;
	public GUIText lvlName;
	public GUIText lvlSelect;
	public GUIText lvlLocked;

	public GUITexture star1;
	public GUITexture star2;
	public GUITexture star3;

	void Start () {
		CheckProgress();
	}


	/// <summary>
	/// Needs at least one world with at least one level, since both the first-run branch and the
	/// current-world branch index levels[0] directly.
	/// </summary>
	public void CheckProgress(){

		//get progress
		string prefsLevel = string.Empty;
		if(PlayerPrefs.HasKey("progress")){
			prefsLevel = PlayerPrefs.GetString("progress");
		}
		
		string worldprogress = "world_1"; 
		//get world progress
		if(PlayerPrefs.HasKey("worldprogress")){
			worldprogress = PlayerPrefs.GetString("worldprogress");
		}

		// No "progress" key means a first run: only the first level of the first world is opened
		// and nothing else is touched.
		if(prefsLevel == string.Empty){

			Worlds[0].unlocked = true;
			Worlds[0].levels[0].unlocked = true;
			Worlds[0].average = 0;

		}else{
	
			foreach(world w in Worlds){

				bool worldHasUnlocked = false;
				int totalscore = 0;
				int levelsplayed = 0;

				foreach(level lvl in w.levels){

					//if you played the level
					if(PlayerPrefs.HasKey(lvl.scene)){

						// A level counts as played whenever PlayerPrefs holds a key named after
						// its scene; the stored int is its star score.
						lvl.score = PlayerPrefs.GetInt(lvl.scene);

						totalscore += lvl.score;
						levelsplayed ++;

						lvl.unlocked = true;

						worldHasUnlocked = true;
					
					}else if(lvl.scene == prefsLevel){

						//if the most current level is this. clear to unlock
						lvl.unlocked = true;
						lvl.score = 0;

						worldHasUnlocked = true;

					}else{

						//otherwise set it to locked, it will stay like that anyway, but just to be sure
						lvl.score = 0;
						lvl.unlocked = false;
					}



				}//end of level iteration


				// The world named in "worldprogress" is always opened with its first level, even
				// if none of its levels were played yet.
				if(w.worldname == worldprogress){
					//if its the most current world
					//first unlock the first level
					w.levels[0].unlocked = true;
					w.unlocked = true;

				}else{

					//otherwise just do that per world. in case the player unlocks levels randomly
					w.unlocked = worldHasUnlocked;
				}



				// Average covers played levels only, e.g. scores 3 and 1 over two played levels
				// give 2.0; zero played levels gives 0 instead of dividing by zero.
				if(levelsplayed > 0){
					//calculate the average
					w.average = (float)totalscore/(float)levelsplayed;
				}else{
					w.average = 0;
				}

			}//end iteration worlds

		}//end if first time played


	}//end check progress

	public void SetLevel(int id){
		
		bool unlocked = Worlds[currentWorld].levels[id].unlocked;

		if(!unlocked){
			lvlSelect.enabled = false;
			lvlLocked.enabled = true;

		}else{

			lvlSelect.enabled = true;
			lvlLocked.enabled = false;
		}

		lvlName.text = "level " + (id + 1);

		//check for hte score and load stars
		star1.enabled = false;
		star2.enabled = false;
		star3.enabled = false;

		// Score maps straight to stars: 1 shows one star, 2 two, 3 or more all three.
		if(Worlds[currentWorld].levels[id].score > 0){
			star1.enabled = true;
		}

		if(Worlds[currentWorld].levels[id].score > 1){
			star2.enabled = true;
		}

		if(Worlds[currentWorld].levels[id].score > 2){
			star3.enabled = true;
		}
		
		currentLevel = id;
	}

	public void SetWorld(int id){

		bool unlocked = Worlds[id].unlocked;

		if(!unlocked){
			worldSelect.enabled = false;
		}else{
			worldSelect.enabled = true;
		}

		if(unlocked){

			int levels = Worlds[id].levels.Count;
			int unlockedLevels = 0;

			foreach(level lvl in Worlds[id].levels){
				
				if(lvl.unlocked){
					unlockedLevels ++;
				}
			}

			//because at the start the next level is already there, this is not correct
			if(unlockedLevels < levels || !PlayerPrefs.HasKey(Worlds[id].levels[levels-1].scene)){
				unlockedLevels --;
			}


			worldProgress.color = new Color(34f/255f, 191f/255f, 60f/255f, 1f);
			worldProgress.text = "Progress " + unlockedLevels + " / " + levels;

		}else{
			worldProgress.color = new Color(223f/255f, 59f/255f, 59f/255f, 1f);
			worldProgress.text = "Locked";
		}

		worldName.text = "World " + (id +1);
		currentWorld = id;

	}

	//sets world by NAME NOT ID
	public void SetWorld(string name){

		// An unknown name falls back to world 0.
		int id =0;
		//find world by name
		for(int i=0; i<Worlds.Count;i++){

			if(Worlds[i].worldname == name){
				id = i;
				break;
			}
		}


		bool unlocked = Worlds[id].unlocked;
		
		if(!unlocked){
			worldSelect.enabled = false;
		}else{
			worldSelect.enabled = true;
		}
		
		if(unlocked){
			
			int levels = Worlds[id].levels.Count;
			int unlockedLevels = 0;
			
			foreach(level lvl in Worlds[id].levels){
				
				if(lvl.unlocked){
					unlockedLevels ++;
				}
			}
			
			//because at the start the next level is already there, this is not correct
			if(unlockedLevels < levels || !PlayerPrefs.HasKey(Worlds[id].levels[levels-1].scene)){
				unlockedLevels --;
			}
			
			
			worldProgress.color = new Color(34f/255f, 191f/255f, 60f/255f, 1f);
			worldProgress.text = "Progress " + unlockedLevels + " / " + levels;
			
		}else{
			worldProgress.color = new Color(223f/255f, 59f/255f, 59f/255f, 1f);
			worldProgress.text = "Locked";
		}
		
		worldName.text = "World " + (id +1);
		currentWorld = id;

		//reset it so we dont keep finding it
		MenuHandler.showWorld = string.Empty;
		
	}

}
