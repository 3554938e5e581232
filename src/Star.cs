/*
 * Shrinks a star GUITexture from four times its inset down to its original inset while fading its
 * alpha from 0 to 0.5, over half a second. Stars are chained through previousStar, and each waits
 * until the previous one reaches exactly 1.
 */
using UnityEngine;
using SmartLocalization;

public class Star : MonoBehaviour {
	
	public Star previousStar;
	public float animationProgress = 0f;
	private bool show = false;
	
	private Rect originalSize;
	private Rect quadrupleSize; 
	
	private void Start () {
		originalSize = guiTexture.pixelInset;
		// Four times the original rect; the star shrinks from it.
		quadrupleSize = new Rect(originalSize.x * 4, originalSize.y * 4, originalSize.width * 4, originalSize.height * 4);
	}
	
	public void Show() {
		show = true;
		animationProgress = 0f;
	}
	
	public void Hide() {
		show = false;
	}
	
	private void Update () {
		if (show == true) {
			
			bool triggerAnimation = false;
			
			if (previousStar) {
				if (previousStar.animationProgress == 1f) {
					triggerAnimation = true;
				}
			}
			else {
				triggerAnimation = true;
			}
			
			if (triggerAnimation){	
				if(animationProgress < 1f){
					// At 60 fps each frame adds about 0.033, so the animation fills in half a
					// second.
					animationProgress += Time.deltaTime*2;
				}
				else if (animationProgress != 1f) {
					// Overshoot is clamped to exactly 1, which the next star's equality check
					// depends on.
					animationProgress = 1f;
				}
			}
			guiTexture.color = Color.Lerp(new Color(0.5f ,0.5f, 0.5f, 0f), new Color(0.5f,0.5f,0.5f,0.5f), animationProgress);
			guiTexture.pixelInset = RectLerp(quadrupleSize, originalSize, animationProgress);
		}
		else {
			// A hidden star stays fully transparent.
			guiTexture.color = new Color(0.5f ,0.5f, 0.5f, 0f);
		}
	}
	
	/// <summary>
	/// Interpolates position and size component by component.
	/// </summary>
	private Rect RectLerp(Rect a, Rect b, float t) {
		Rect result = new Rect();
		result.x = Mathf.Lerp(a.x, b.x, t);
		result.y = Mathf.Lerp(a.y, b.y, t);
		result.width = Mathf.Lerp(a.width, b.width, t);
		result.height = Mathf.Lerp(a.height, b.height, t);
		return (result);
     }
}
