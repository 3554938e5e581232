/*
 * Fades the GUITexture through the colour list, five seconds per fade, wrapping to the start.
 * Start reads entries 0 and 1, so the list needs at least two.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuColors : MonoBehaviour {

	public List<Color> colors = new List<Color>();
	Color oldColor;
	Color targetColor;
	private int colorIndex = 1;
	private float progress;

	void Start () {
		oldColor = colors[0];
		targetColor = colors[1];
	}

	// Update is called once per frame
	void Update () {

		if(progress < 1f){
			progress += (Time.deltaTime/5f);
		}else if(progress != 1f){
			progress = 1f;
		}else{

			colorIndex ++;

			if(colorIndex == colors.Count){
				colorIndex = 0;
			}

			oldColor = targetColor;
			targetColor = colors[colorIndex];

			progress = 0;
		}



		gameObject.guiTexture.color = Color.Lerp(oldColor, targetColor, progress);

	}
}
