/*
 * Copies another GUIText's text and visibility onto this one every frame.
 */
using UnityEngine;
using SmartLocalization;

public class Shadow : MonoBehaviour
{
    public GUIText TextObject;
	
	private void Update () {
		guiText.text = TextObject.text;
		guiText.enabled = TextObject.enabled;
	}
}
