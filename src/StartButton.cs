using UnityEngine;
using SmartLocalization;

/// <summary>
/// Sign-in button that starts Google Play authentication.
/// </summary>
public class StartButton : MonoBehaviour {
	
	//Colors
	private Color hoverColor = new Color(255f/255f, 194f/255f, 0f/255f, 255f/255f); //Active hew
	private Color originalColor = new Color(255f/255f, 255f/255f, 255f/255f, 255f/255f); //Default hew
	
	//Menu control
	private bool activebutton = false;
	public GooglePlay googlePlay;
	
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
	
	private void OnMouseEnter(){
		
		//Is this a click device, not mobile?
		if (!touchInput) {
			
			//Is the button active?
			if(textObject.color != new Color(0.5f, 0.5f, 0.5f, 1f)) {
			
				//Land inside the trigger box - set target to next
				activebutton = true;
			}
		}
    }
 
    private void OnMouseExit(){
		
		//Is this a click device, not mobile?
		if (!touchInput) {
			
			//Is the button active?
			if(textObject.color != new Color(0.5f, 0.5f, 0.5f, 1f)) {
			
				activebutton = false;
			}
		}
	}
	
	private void OnMouseUp() {
		
		//Is this a click device, not mobile?
		if (!touchInput) {
			
			//Is the button active?
			if (textObject.color != new Color(0.5f, 0.5f, 0.5f, 1f)) {
				
				//Player ckicks, touches button - Select the current target
				Select();
			}
			
		}
	}
	
	private void Update () {
		
		//Is touch on?
		if (touchInput) {
			
			//Is any touch down?
			if (Input.touchCount > 0) {
				
				//Is the button active?
				if(textObject.color != new Color(0.5f, 0.5f, 0.5f, 1f)) {
				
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
			}
			else {
			
				//No touch active, no button should be active in mobile mode
				activebutton = false;
			}
		}
		
	}
	
	/// <summary>
	/// Runs after Update so the hover colour matches this frame's input.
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
	
	private void Select () {
		
		// Disarmed first so the hover colour does not stay on during sign-in.
		activebutton = false;
		
		// A hidden label means the button is not in use, so sign-in is not started.
		if (textObject.enabled == true) {
			googlePlay.Authenticate();
		}
		
	}
}
