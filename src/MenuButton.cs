/*
 * A GUITexture button that opens the "ingame" menu. On desktop, hover comes from the mouse events.
 * On Android or iPhone it comes from touches that must begin and end on the button. LateUpdate
 * tints it by the hover state.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {



	private bool activebutton;
	public  HUDHandler hudHandler;
	Color hoverColor = new Color(.8f, .8f, 0.8f, 0.5f);
	Color originalColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	bool touchInput;
	
	void Start(){
		// The inspector colour is replaced by the texture's own colour.
		originalColor = guiTexture.color;

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			touchInput = true;
		}
			
	}

	void OnMouseEnter(){

		if(!touchInput){
			activebutton = true;
		}
		
	}
	
	void OnMouseExit(){

		if(!touchInput){
			activebutton = false;
		}
		
	}
		

	void OnMouseUp(){

		
		if(!touchInput){

			Select();
		}
		
		
	}

	void Update(){

		if(touchInput){
			foreach(Touch t in Input.touches){

				// A press counts only if it began and ended on the button; releasing elsewhere
				// cancels it.
				if(t.phase == TouchPhase.Began){
					if(this.guiTexture.HitTest(t.position)){
						activebutton = true;
					}

				}

				if(t.phase == TouchPhase.Ended){
					if(this.guiTexture.HitTest(t.position) && activebutton){
						Select();
					}else if(activebutton){
						//deactivate
						activebutton = false;
					}
				
				}

			}
		}
		

	}

	void LateUpdate(){

		if(activebutton && guiTexture.color != hoverColor){
			guiTexture.color = hoverColor;

		}else if(!activebutton && guiTexture.color != originalColor){
			guiTexture.color = originalColor;
		}

	}

	void Select(){

		// Ignored while a menu is already shown.
		if(!HUDHandler.showingMenu){
			hudHandler.ShowMenu("ingame");
		}


	}
}
