/*
 * Animates named menus and a grey background overlay. ShowMenu makes the named menu slide from
 * showPosition to centerPosition and the previously shown menu slide from centerPosition to
 * hidePosition, and it deactivates the rest. Update drives both slides and the overlay fade with
 * one shared animationProgress over animationTime seconds. showingMenu is true only when a name
 * matched, and Controls pauses while it is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDHandler : MonoBehaviour {
	[System.Serializable]
	public class menu {
		public GameObject menuObject;
		public string name = string.Empty;
		[HideInInspector]
		public bool show;
		[HideInInspector]
		public bool hide;
		public Vector3 showPosition = new Vector3(0,1,0);
		public Vector3 centerPosition = new Vector3(0,0,0);
		public Vector3 hidePosition = new Vector3(0,-1,0);
	}
	
	public List<menu> menuList = new List<menu>();
	
	public GUITexture fadeBackground;
	
	public float animationProgress = 0;
	public float animationTime = 1;
	
	public static bool showingMenu = false;
	
	private Color currentBackgroundColor;
	// Use this for initialization
	void Start () {
		// A name that matches no menu hides them all and fades the overlay out.
		ShowMenu("null");
		fadeBackground.gameObject.SetActive(true);
		currentBackgroundColor = new Color(0.5f,0.5f,0.5f,1f);
	}
	
	public void ShowMenu(string name) {
		showingMenu = false;
		foreach(menu m in menuList) {
			if(m.name == name) {
				m.menuObject.SetActive(true);
				m.menuObject.transform.localPosition = m.showPosition;
				showingMenu = true;
				m.show = true;
				m.hide = false;
			} else {
				if(m.show) {
					m.menuObject.SetActive(true);
					m.hide = true;
					m.show = false;
				} else {
					m.menuObject.SetActive(false);
					m.hide = false;
					m.show = false;
				}
			}
		}
		if(showingMenu) {
			fadeBackground.gameObject.SetActive(true);
		}
		// The fade starts from the current colour, so a switch part-way through blends smoothly.
		currentBackgroundColor = fadeBackground.color;
		animationProgress = 0;
	}
	
	void Update () {
		if(animationProgress < 1) {
			animationProgress += Time.deltaTime/animationTime;
		} else {
			if(animationProgress != 1) {
				animationProgress = 1;
				// Once no menu is shown and the fade has ended, the overlay is switched off.
				if(!showingMenu) {
					fadeBackground.gameObject.SetActive(false);
				}
			}
		}
		
		if(showingMenu) {
			fadeBackground.color = Color.Lerp(currentBackgroundColor,new Color(0.5f,0.5f,0.5f,0.5f),animationProgress);
		} else {
			fadeBackground.color = Color.Lerp(currentBackgroundColor,new Color(0.5f,0.5f,0.5f,0f),animationProgress);
		}
		
		foreach(menu m in menuList) {
			if(m.show) {
				m.menuObject.transform.localPosition = Vector3.Lerp(m.showPosition,m.centerPosition,animationProgress);
			}
			if(m.hide) {
				m.menuObject.transform.localPosition = Vector3.Lerp(m.centerPosition,m.hidePosition,animationProgress);
			}
		}
	}
}
