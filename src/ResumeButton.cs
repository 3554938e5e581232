using UnityEngine;
using SmartLocalization;

/// <summary>
/// Main menu button that starts a new game or continues from saved progress.
/// </summary>
public class ResumeButton : MonoBehaviour {
	
	//Colors
	private Color hoverColor = new Color(255f/255f, 194f/255f, 0f/255f, 255f/255f); //Active hew
	private Color originalColor = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f); //Default hew
	
	//Menu control
	private bool activebutton = false;
	public MenuHandler menuHandler;
	/// <summary>
	/// Used when no progress is saved.
	/// </summary>
	public string defaultLevel = "w0_001_intro";
	
	//Text
	public GUIText textObject;
	
	//Input
	private bool touchInput;
	
	private void Start () {
		
		//Is this a mobile device?
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			touchInput = true;
		}
		
		// No saved progress means the label reads as a new game.
		if (PlayerPrefs.HasKey("progress") == false) {
			textObject.text = "New game";
		}
    }
	
	private void OnMouseEnter(){
		
		//Is this a click device, not mobile?
		if (!touchInput) {
			
			//Land inside the trigger box - set target to next
			activebutton = true;
		}
    }
 
    private void OnMouseExit(){
		
		//Is this a click device, not mobile?
		if (!touchInput) {
			
			activebutton = false;
		}
	}
	
	private void OnMouseUp() {
		
		//Is this a click device, not mobile?
		if (!touchInput) {
				
			//Player ckicks, touches button - Select the current target
			Select();
			
		}
	}
	
	private void Update () {
		
		//Is touch on?
		if (touchInput) {
			
			//Is any touch down?
			if (Input.touchCount > 0) {
				// A touch must start and end on the button to select it.
				foreach (Touch touch in Input.touches) {
		
					//Sesitivity bias on BEGAN, to react on small swipe as well
					if (touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position)) {
						
						//Land inside the trigger box - set target to next
						activebutton = true;
					}
					
					//On end
					if (touch.phase == TouchPhase.Ended) {
						if (guiTexture.HitTest(touch.position) && activebutton) {
							
							//Input ended on the active buttons hitbox - choose active button
							Select();
						}
						else if (activebutton) {
						
							//Input ended on another hitbox - set target to null
							activebutton = false;
						}
					}
				}
			}
			else {
			
				//No touch active, no button should be active in mobile mode
				activebutton = false;
			}
		}
		
	}
	
	private void LateUpdate() {
		
		//Sets hover effect based on variable results
		if (activebutton && textObject.color != hoverColor) {
			
			//Activate and does it;
			textObject.color = hoverColor;
		}
		else if (!activebutton && textObject.color != originalColor) {
			
			//deactivate
	    	textObject.color = originalColor;
		}
	}
	
	/// <summary>
	/// Looks the level up in the world hierarchy to build its display name.
	/// </summary>
	private void Select () {
		
		string level = defaultLevel;
		string name = "loading level";
		
		if (PlayerPrefs.HasKey("progress")) {
			level = PlayerPrefs.GetString("progress");
		}
		
		int world = 0;
		int lvl = 0;
		bool found = false;
		
		// The first match wins; world and level are 1-based, e.g. the third level of the first
		// world gives "world 1 - level 3".
		for(int j = 0; j < menuHandler.levelHierarchy.Worlds.Count; j++) {
			for(int i = 0; i < menuHandler.levelHierarchy.Worlds[j].levels.Count; i++) {
				if (menuHandler.levelHierarchy.Worlds[j].levels[i].scene == level) {
					world = j + 1;
					lvl = i + 1;
					found = true;
					break;
				}
			}
			if (found == true) {
				break;
			}
		}
		
		// A saved level missing from the hierarchy keeps the name "loading level" but still loads.
		if (found) {
			name = "world " + world  + " - level " + lvl;
		}
		
		menuHandler.StartLevel(level, name);
		
	}
}
