/*
 * Turns a GUI text element into a button that starts the level currently chosen in levelHierarchy.
 * On desktop, mouse events set the highlight flag and a mouse release selects. On Android and
 * iPhone, Update hit-tests each touch against this object's GUITexture and selects only when a
 * touch began and ended on it. LateUpdate recolours the text from the flag, and Select starts the
 * scene through menuHandler only if that level is unlocked.
 */
using UnityEngine;

public class StartSelectedLevel : MonoBehaviour {
	public LevelHierarchy levelHierarchy;
	public MenuHandler menuHandler;
	
	private Color hoverColor 	= new Color(1.0f, 0.76f, 0, 1);
	private Color originalColor = new Color(1, 1, 1, 1);
	private bool activebutton = false;
	
	public GUIText textObject;
	
	private bool touchInput = false;
	
	void Start () {		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			touchInput = true;
	}
	
	void OnMouseEnter () {
		if(!touchInput)
			activebutton	= true;
	}
	
	void OnMouseExit () {
		if(!touchInput)
			activebutton	= false;
	}
	
	void OnMouseUp () {		
		if(!touchInput)
			Select();
	}
	
	void Update () {		
		if(touchInput) {
			if(Input.touchCount > 0) {
				foreach (Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Began) {
						 if (guiTexture.HitTest(touch.position))
							activebutton = true;
					}
					if (touch.phase == TouchPhase.Ended) {
						var hit = guiTexture.HitTest(touch.position);
						
						if(hit == true && activebutton == true)
 							Select();
						else if (activebutton == true)
							activebutton = false;
					}
				}
			}
			else {
				activebutton = false;
			}
		}
	}
	
	void LateUpdate() {
		if(activebutton == true && textObject.color != hoverColor)
			textObject.color	= hoverColor;
		else if(activebutton == false && textObject.color != originalColor)
			textObject.color	= originalColor;
	}
	
	void Select() {
		if(textObject.enabled) {
			int world = levelHierarchy.currentWorld;
			int stage = levelHierarchy.currentLevel;
			// Indices are zero-based, so world 0, level 2 is shown as "world 1 - level 3".
			string levelName = "world " + (world+1).ToString() + " - level " + (stage+1).ToString();
			
			if(levelHierarchy.Worlds[world].levels[stage].unlocked == true)
				menuHandler.StartLevel(levelHierarchy.Worlds[world].levels[stage].scene, levelName);
		}
	}
}
