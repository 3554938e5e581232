/*
 * A text button with the same mouse and touch handling as MenuButton. It tints a GUIText and, when
 * selected, leaves the real-time room and loads scene 0.
 */
using UnityEngine;
using GooglePlayGames;
public class MenuButtonMP : MonoBehaviour {

	
	private bool activebutton;
	Color hoverColor = new Color(1f, .76f, 0, 1f);
	Color originalColor = new Color(1f, 1f, 1f, 1f);
	bool touchInput;
	
	
	public GUIText textObject;
	
	void Start(){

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
		
		if(activebutton && textObject.color != hoverColor){
			textObject.color = hoverColor;
			
		}else if(!activebutton && textObject.color != originalColor){
			textObject.color = originalColor;
		}
		
	}
	
	void Select(){

		// The room is left before the scene changes.
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();
		Application.LoadLevel(0);
	
		
	}
}
