/*
 * Shows a floating hint bubble over the player while the player is near a tutorial trigger block.
 * Start builds a dot GUITexture, a GUIText under it and an invisible target object. Each Update
 * picks the hint text and target, eases the invisible object toward that target, projects it to
 * the screen and places the dot and text there. alphaVal fades the bubble in or out at twice per
 * second, depending on whether any hint applies, and a text change restarts the easing. The public
 * static flags onBlack and showingHint are reset in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
	[System.Serializable]
	public class hint {
		public string hintText;
		
		public GameObject triggerBlock;
		public float distance = 1.25f;
		
		public GameObject target;
	}
	public List<hint> hints = new List<hint>();
	public static bool onBlack = false;
	
	public Camera playerCamera;
	public GameObject playerObject;
	
	public Texture2D whiteDot;
	
	private GameObject hintHolder;
	
	private GameObject dotObject;
	private GameObject movingTarget;
	
	private float scaleVal;
	
	private float alphaVal = 0;
	
	public Font hintFont;
	
	private GUITexture dotTexture;
	private GUIText hintText;
	public bool messageBlack = false;
	
	public static bool showingHint;
	
	private Vector3 screenPos;
	
	private GameObject target;
	
	// Use this for initialization
	void Start () {
		onBlack = false;
		showingHint = false;
		
		// This is the scale factor relative to a 1024-pixel-wide screen. For example, a screen
		// 2048 wide gives 2, which doubles the font size and the bubble dimensions.
		scaleVal = Screen.width / 1024f;
		
		hintHolder = new GameObject("hintHolder");
		hintHolder.transform.parent = transform;
		hintHolder.transform.localPosition = Vector3.zero;
		hintHolder.transform.localScale = new Vector3(1, 1, 1);
		
		dotObject = new GameObject("dotObject");
		dotObject.transform.parent = hintHolder.transform;
		dotObject.transform.localPosition = Vector3.zero;
		dotObject.transform.localScale = Vector3.zero;
		
		dotTexture = dotObject.AddComponent<GUITexture>();
		dotTexture.texture = whiteDot;
		
		GameObject textObject = new GameObject("text");
		textObject.transform.parent = dotObject.transform;
		textObject.transform.localPosition	= new Vector3(0, 0, 1);
		textObject.transform.localScale		= Vector3.zero;
		
		hintText	= textObject.AddComponent<GUIText>();
		hintText.font = hintFont;
		hintText.fontSize = Mathf.FloorToInt(12 * scaleVal);
		hintText.alignment = TextAlignment.Center;
		hintText.anchor = TextAnchor.MiddleCenter;
		hintText.lineSpacing = 1.5f;
		
		movingTarget = new GameObject("target");
		movingTarget.transform.parent = transform;
		movingTarget.transform.localPosition	= Vector3.zero;
		movingTarget.transform.localScale		= new Vector3(1, 1, 1);
	}
	
	string previoustext;
	float movingProgress = 0;
	void Update () {
		bool hasObject = false;
		
		if(messageBlack && onBlack) {
			hasObject = true;
			target = playerObject;
			
			hintText.text = "moving over a cube\ntwice makes it turn\nblack and reduces\nyour final score";
		}
		
		// Every hint in range is applied in list order, so the last matching hint wins and also
		// overrides the black-cube message.
		foreach(hint hint in hints) {
			if(Vector3.Distance(hint.triggerBlock.transform.position, playerObject.transform.position) < hint.distance) {
				target = playerObject;
				
				if(hint.target)
					target = hint.target;
				
				hintText.text = hint.hintText;
				hasObject = true;
			}
		}		
		
		// A new message restarts the glide from the current position, but only while the bubble is
		// still visible; a fully faded bubble keeps its progress.
		if(hintText.text != previoustext) {
			if(alphaVal > 0) movingProgress = 0;		
			if(!onBlack) showingHint = true;
		}
		
		if(movingProgress < 1) 			movingProgress += Time.deltaTime;
		else if (movingProgress != 1)	movingProgress = 1;
		
		// Lerping by a growing fraction each frame makes the object converge on the target, and
		// once movingProgress reaches 1 it snaps onto it.
		if(target)	movingTarget.transform.position		= Vector3.Lerp(movingTarget.transform.position, target.transform.position, movingProgress);
		screenPos = playerCamera.WorldToScreenPoint(movingTarget.transform.position);
		
		if(hasObject) {
			if(alphaVal < 1) 			alphaVal += Time.deltaTime * 2;
			else if (alphaVal != 1)		alphaVal = 1;
		}
		else {
			if(alphaVal > 0) 			alphaVal -= Time.deltaTime * 2;
			else if (alphaVal != 0)		alphaVal = 0;
		}
		
		// With scaleVal 1 and the object projected at (500,300), the dot is 256x196 at x 372 and y
		// 268, and the text sits at y 410.
		Rect dotsize = new Rect(screenPos.x, screenPos.y, 256, 196);
		dotsize.width *= scaleVal;
		dotsize.height *= scaleVal;
		dotsize.x -= dotsize.width / 2f;
		dotsize.y -= 32 * scaleVal;	
		
		dotTexture.pixelInset = dotsize;
		dotTexture.color =	new Color(0.5f, 0.5f, 0.5f, alphaVal / 2f);
		
		hintText.pixelOffset	= new Vector2(screenPos.x, screenPos.y + 110*scaleVal);
		hintText.color =		new Color(0.35f, 0.35f, 0.35f, alphaVal);
		
		previoustext = hintText.text;
	}
}
