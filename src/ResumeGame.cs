using UnityEngine;
using SmartLocalization;

/// <summary>
/// Pause menu button that hides the menu and returns to play.
/// </summary>
public class ResumeGame : MonoBehaviour {
	
	//Colors
	private Color hoverColor = new Color(255f/255f, 194f/255f, 0f/255f, 255f/255f); //Active hew
	private Color originalColor = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f); //Default hew
	
	//Menu control
	private bool activebutton = false;
	public HUDHandler hudHandler;
	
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
	/// No disabled state, so hover always arms the button.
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
				// Select runs only for a touch that ends on the button after starting on it.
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
	
	/// <summary>
	/// Runs after Update so the hover colour uses this frame's input.
	/// </summary>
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
	/// Passing "null" is how the HUD handler is told to show no menu.
	/// </summary>
	private void Select () {
		
		hudHandler.ShowMenu("null");
		
	}
}
