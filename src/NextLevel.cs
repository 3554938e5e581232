using UnityEngine;
using SmartLocalization;

/// <summary>
/// Button on the finish screen that loads the scene named in the score handler's nextlevel.
/// </summary>
public class NextLevel : MonoBehaviour {
	
	//Colors
	private Color hoverColor = new Color(255f/255f, 194f/255f, 0f/255f, 255f/255f); //Active hew
	private Color originalColor = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f); //Default hew
	
	//Menu control
	private bool activebutton = false;
	public ScoreHandler scoreHandler;
	
	//Text
	public GUIText textObject;
	
	//Input
	private bool touchInput;
	
	private void Start () {
		
		//Is this a mobile device?
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			touchInput = true;
		}
    }
	
	/// <summary>
	/// No disabled state here, unlike the grey-check buttons.
	/// </summary>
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
				// Every touch is inspected; a touch ending off the button disarms it even if
				// another touch is on it.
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
		
		// Relabelled each frame; a name containing "world" wins because its check runs second.
		if (scoreHandler.nextlevel.Contains("ending")) {
			textObject.text = "The end";
		}
		if (scoreHandler.nextlevel.Contains("world")) {
			textObject.text = "Next\nWorld";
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
	
	private void Select () {
		
		// Plain level names load directly; "ending" goes to scene 1 and world names to scene 0.
		if (!scoreHandler.nextlevel.Contains("world") && !scoreHandler.nextlevel.Contains("ending")) {
			Application.LoadLevel(scoreHandler.nextlevel);
		}
		else if (scoreHandler.nextlevel.Contains("ending")) {
			// Names containing both "ending" and "world" take this branch.
			Application.LoadLevel(1);
		}
		else {
			Application.LoadLevel(0);
		}
		
	}
}
