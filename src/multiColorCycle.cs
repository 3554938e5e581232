/*
 * Cycles smoothly through a list of colours and applies the blend to a point light and, if the
 * object has a MeshRenderer, to its material. When current is set, the blend also goes to a
 * background texture and the particle start colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class multiColorCycle : MonoBehaviour {
	public float cycleSpeed = 0.2f;
	
	/// <summary>
	/// Starting at 1 makes the first Update advance at once, so the first blend runs from entry 0
	/// to entry 1.
	/// </summary>
	private float colorProgress = 1;
	public List<Color> colorcycle = new List<Color>();
	
	public bool current;
	
	public Light pointLight;
	public GUITexture background;
	public ParticleSystem backgroundParticles;
	
	private int currentColor = 0;
	private int lastColor;
	// Update is called once per frame
	void Update () {
		if(colorProgress < 1) colorProgress += cycleSpeed*Time.deltaTime;
			else {
				lastColor = currentColor;
				if(currentColor + 1 == colorcycle.Count)
					currentColor = 0;
				else currentColor++;			
				colorProgress = 0;
			}
		
		if(gameObject.GetComponent<MeshRenderer>())
		 	gameObject.renderer.material.color = Color.Lerp(colorcycle[lastColor], colorcycle[currentColor], colorProgress);  
		
		pointLight.color = Color.Lerp(colorcycle[lastColor], colorcycle[currentColor], colorProgress);
		
		if(current) {
			if(backgroundParticles != null)	backgroundParticles.startColor = Color.Lerp(colorcycle[lastColor], colorcycle[currentColor], colorProgress);
			if(background != null)			background.color = Color.Lerp(colorcycle[lastColor], colorcycle[currentColor], colorProgress);
		}
	}
}
