/*
 * Text button that starts an automatch level picked from the current clock minute. On desktop,
 * mouse events set an armed flag; on iOS and Android, Update polls touches to do the same.
 * LateUpdate turns the flag into hover or normal text colour, and releasing on the armed button
 * calls Select.
 */
using UnityEngine;

public class AutomatchButton : MonoBehaviour {

	bool activebutton;
	private Color hoverColor = new Color(1,0.76f,0,1);
	private Color originalColor = new Color(1,1,1,1);
	public MenuHandler menuHandler;
	public GUIText textObject;
	bool touchInput;

    void Start () {	
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			touchInput = true;
		}
	}
	
	void OnMouseEnter () {
		// While the text is the exact grey (0.5, 0.5, 0.5, 1), hover and click are ignored, so
		// that colour keeps the button inert.
		if(!touchInput && textObject.color!=new Color (0.5f,0.5f,0.5f,1)){
			activebutton = true;
		}
	}
	
	void OnMouseExit () {
		if(!touchInput && textObject.color!=new Color (0.5f,0.5f,0.5f,1)){
			activebutton = false;
		}
	}
	
	void OnMouseUp (){
		if(!touchInput && textObject.color!=new Color (0.5f,0.5f,0.5f,1)){
			Select();
		}
	}
	
	void Update (){
		if(touchInput){
			if(Input.touchCount>0 ){
				if(textObject.color!=new Color (0.5f,0.5f,0.5f,1)){
					foreach(Touch touch in Input.touches){
					if(touch.phase == TouchPhase.Began){
						
						// A touch must begin on the button's GUITexture to arm it.
						if(guiTexture.HitTest(touch.position)){
							activebutton = true;
						}
					}
						
					// Releasing on the armed button selects it, and releasing anywhere else only
					// disarms it, so sliding off cancels.
					if(touch.phase == TouchPhase.Ended){
						if(guiTexture.HitTest(touch.position) && activebutton ){
							Select();
						} else if (activebutton){
							activebutton = false;
						}
					}
					}
				}
			} else {
				// With no fingers down the button is disarmed, which clears any stuck hover
				// colour.
				activebutton = false;
			}
		}
	}
	
	void LateUpdate () {
		
		// Colour is only assigned when it differs, and the grey disabled colour is left as it is.
		if(textObject.color == new Color (0.5f,0.5f,0.5f,1)){
			return;
		}
		if(activebutton && textObject.color != hoverColor){
			textObject.color = hoverColor;
		} else if (!activebutton && textObject.color != originalColor){
			textObject.color = originalColor;
		}
	}
	
	void Select () {
		// Disarming first lets LateUpdate restore the normal colour after a selection.
		activebutton = false;
		if(textObject.enabled){

			int minutes = System.DateTime.Now.Minute;
			// Minutes 41–59 and 0 give automatch_0, 21–40 give automatch_1, and 1–20 give
			// automatch_2; at 10:30, for example, automatch_1 starts.
			if(minutes>40){
				menuHandler.StartLevel ("automatch_0" , "automatch");
			} else if (minutes>20){
				menuHandler.StartLevel ("automatch_1" , "automatch");
			} else if (minutes>0){
				menuHandler.StartLevel ("automatch_2", "automatch");
			} else {
				menuHandler.StartLevel ("automatch_0" , "automatch");
			}
		} 
	}
	

}
