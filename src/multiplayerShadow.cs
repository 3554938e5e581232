/*
 * Copies another GUIText's text and visibility each frame, offset two pixels right and down.
 */
using UnityEngine;

public class multiplayerShadow : MonoBehaviour {	
	public GUIText pickFrom;
	
	void Update () {
		guiText.text = pickFrom.text;
		guiText.pixelOffset = pickFrom.pixelOffset + new Vector2(2, -2);
		guiText.enabled = pickFrom.enabled;
	}
}
