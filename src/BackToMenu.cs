/*
 * Same armed-flag button as the automatch button, but with no grey check, so it is always usable.
 * Selecting it loads scene index 0.
 */
using UnityEngine;

public class BackToMenu : MonoBehaviour {

	bool activebutton;
	private Color hoverColor = new Color(1,0.76f,0,1);
	private Color originalColor = new Color(1,1,1,1);
	public GUIText textObject;
	bool touchInput;

    void Start () {	
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			touchInput = true;
		}
	}
	
	void OnMouseEnter () {
		if(!touchInput){
			activebutton = true;
		}
	}
	
	void OnMouseExit () {
		if(!touchInput){
			activebutton = false;
		}
	}
	
	void OnMouseUp (){
		if(!touchInput){
			Select();
		}
	}
	
	void Update (){
		if(touchInput){
			// With no touches the loop body never runs, so unlike the automatch button, this one
			// stays armed until a touch ends.
			foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				if(guiTexture.HitTest(touch.position)){
					activebutton = true;
				}
			}
			
			if(touch.phase == TouchPhase.Ended){
				if(guiTexture.HitTest(touch.position) && activebutton){
					Select();
				} else if (activebutton){
					activebutton = false;
				}
			}
			}
		}
	}
	
	void LateUpdate () {
		
		if(activebutton && textObject.color != hoverColor){
			textObject.color = hoverColor;
		} else if (!activebutton && textObject.color != originalColor){
			textObject.color = originalColor;
		}
	}
	
	void Select () {
		// Index 0 is the first scene in the build settings list.
		Application.LoadLevel (0);

	}
	

}
