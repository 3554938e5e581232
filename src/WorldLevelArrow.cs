/*
 * Makes an arrow GUITexture step the selection in levelHierarchy backward or forward through
 * worlds or levels. Input handling matches the level start button: mouse events on desktop, and
 * per-touch hit tests on Android and iPhone that select when a touch ends on the arrow after
 * starting there. LateUpdate recolours the arrow and hides it and its shadow at the first or last
 * entry. Select acts only while the arrow is enabled, so those bounds keep SetWorld and SetLevel
 * in range.
 */
using UnityEngine;

public class WorldLevelArrow : MonoBehaviour {	
	public LevelHierarchy levelHierarchy;
	
	/// <summary>
	/// The world and level flags pick what the arrow moves, and previous and next pick the
	/// direction. If several flags are set, one click applies each of them in turn.
	/// </summary>
	public bool world = false;
	public bool level = false;
	
	public bool next = false;
	public bool previous = false;
	
	private Color hoverColor 	= new Color(1.0f, 0.76f, 0, 1);
	private Color originalColor = new Color(1, 1, 1, 1);
	private bool activebutton = false;
	
	public GUITexture textObject;
	public GUITexture textObjectShadow;
	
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
		
		//Disable/enable world buttons based on whether there is another available to switch to
		if(world) {
			if(previous) {
				if(levelHierarchy.currentWorld == 0) {
					textObject.enabled	   = false;
					textObjectShadow.enabled = false;
				}
				else {
					textObject.enabled  = true;	
					textObjectShadow.enabled = true;
				}
			}			
			if(next) {
				// With three worlds, indexed 0 to 2, the next arrow hides once currentWorld
				// reaches 2.
				if(levelHierarchy.currentWorld >= levelHierarchy.Worlds.Count - 1) {
					textObject.enabled  = false;	
					textObjectShadow.enabled = false;
				}
				else {
					textObject.enabled  = true;
					textObjectShadow.enabled = true;
				}
			}
		}
		
		//Disable/enable level buttons based on whether there is another available to switch to
		if(level) {
			if(previous) {
				if(levelHierarchy.currentLevel == 0) {
					textObject.enabled	    = false;
					textObjectShadow.enabled = false;
				}
				else {
					textObject.enabled   = true;	
					textObjectShadow.enabled  = true;
				}
					
			}			
			if(next) {
				// The level bound uses the current world's level count, so it follows a world
				// change on the next frame.
				if(levelHierarchy.currentLevel >= levelHierarchy.Worlds[levelHierarchy.currentWorld].levels.Count - 1) {
					textObject.enabled   = false;	
					textObjectShadow.enabled  = false;
				}
				else {
					textObject.enabled   = true;
					textObjectShadow.enabled  = true;
				}
			}
		}
	}
	
	void Select() {
		if(textObject.enabled) {
			if(world) {
				if(previous) {
					levelHierarchy.SetWorld(levelHierarchy.currentWorld - 1);
				}
				if(next) {
					levelHierarchy.SetWorld(levelHierarchy.currentWorld + 1);
				}
			}
			
			if(level) {
				if(previous) {
					levelHierarchy.SetLevel(levelHierarchy.currentLevel - 1);
				}
				if(next) {
					levelHierarchy.SetLevel(levelHierarchy.currentLevel + 1);
				}
			}
		}
	}
}
