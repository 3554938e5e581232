/*
 * Once in Awake, scales an attached GUIText's offset and font size, and a GUITexture's inset, by
 * screen width over 1024.
 */
using UnityEngine;
using SmartLocalization;

public class Resize : MonoBehaviour
{
	
	private float scaleVal = 1;
	
	public bool keepY = false;
	public bool keepX = false;
	
	void Awake() {
		// On a 2048-wide screen scaleVal is 2, so an offset of 15 becomes 30; at 800 wide it is
		// 0.78125, so 15 floors to 11.
		scaleVal = Screen.width/1024f;
		
		if ( guiText ) {
			Vector2 pixelOffset = guiText.pixelOffset;
			pixelOffset.x = Mathf.Floor(pixelOffset.x * scaleVal);
			pixelOffset.y = Mathf.Floor(pixelOffset.y * scaleVal);
			guiText.pixelOffset = pixelOffset;
			
			float fontSizeFloat = guiText.fontSize;
			fontSizeFloat = Mathf.Floor(fontSizeFloat * scaleVal);
			guiText.fontSize = (int)fontSizeFloat; 
		}
		
		if ( guiTexture ) {
			Rect pixelInset = guiTexture.pixelInset;
			pixelInset.x = Mathf.Floor(pixelInset.x * scaleVal);
			pixelInset.y = Mathf.Floor(pixelInset.y * scaleVal);
			
			// keepX and keepY leave the width or height unscaled, while the position still scales.
			if (keepX == false) {
				pixelInset.width = Mathf.Floor(pixelInset.width * scaleVal);
			}
			if (keepY == false) {
				pixelInset.height = Mathf.Floor(pixelInset.height * scaleVal);
			}
			
			guiTexture.pixelInset = pixelInset;
		}
	}
}
