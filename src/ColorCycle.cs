/*
 * Fades several colour targets through the colorcycle list, wrapping at the end. The targets are
 * its own mesh material, the point light, optional trail and background particles, and an optional
 * GUI background.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorCycle : MonoBehaviour {
	
	int currentColor;
	int lastColor;
	public List<Color> colorcycle = new List<Color>();
	public float cycleSpeed = 0.2f;
	/// <summary>
	/// Starting at 1 makes the first frame advance immediately, to lastColor 0 and currentColor 1.
	/// </summary>
	float colorProgress = 1;
	public Light pointLight;
	public GUITexture background;
	public ParticleSystem trail;
	public ParticleSystem backgroundParticles;
	
	void Start () {
	}
	

	void Update () {
		// Each fade lasts 1/cycleSpeed seconds, which is 5 seconds at 0.2.
		if(colorProgress < 1){
			colorProgress+=cycleSpeed*Time.deltaTime;
		} else {
			//reset
			lastColor = currentColor;
			// After the last entry, the index wraps to 0; the list must not be empty.
			if(currentColor+1==colorcycle.Count){
				currentColor = 0;
			} else {
				currentColor++;
			}
			
			colorProgress = 0;
		}
		
		if(gameObject.GetComponent<MeshRenderer>()){
			gameObject.renderer.material.color = Color.Lerp(colorcycle[lastColor],colorcycle[currentColor],colorProgress);
		}
		
		// pointLight has no null check, unlike the optional targets below, so it must be assigned.
		pointLight.color = Color.Lerp(colorcycle[lastColor],colorcycle[currentColor],colorProgress);
		
		if(trail!=null){
			trail.startColor = Color.Lerp(colorcycle[lastColor],colorcycle[currentColor],colorProgress);
		}
		
		if(backgroundParticles!=null){
			backgroundParticles.startColor = Color.Lerp(colorcycle[lastColor],colorcycle[currentColor],colorProgress);
		}
		
		if(background!=null){
			background.color = Color.Lerp(colorcycle[lastColor],colorcycle[currentColor],colorProgress);
		}
	}
}
