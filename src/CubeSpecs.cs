/*
 * Holds each level tile's settings and animates its colour. Flags pick the tile kind, and
 * jumpPosition and rampTo hold targets that Controls reads. Plain tiles blend from startColor to
 * targetColor while colorProgress climbs from below 1 to 1 at 2 per second, growing and fading
 * triggerObject, which is destroyed at the end. Glass tiles cycle their opacity from colorProgress
 * and raise drop mid-cycle, which Controls turns into a jump back to the start tile.
 */
using UnityEngine;

public class CubeSpecs : MonoBehaviour {
	public bool startCube;
	public bool endCube;
	
	public bool jumpcube;
	public Vector2 jumpPosition = new Vector2(0,0);
	
	public bool ramp;
	public Vector2 rampTo = new Vector2(0,0);
	public GameObject rampObject;
	
	public bool glass;
	
	public bool isKey;
	public bool isLock;
	public string keyString = "52665f4aa6de4";
	public GameObject lockKeyObject;
	
	[HideInInspector]
	public Color startColor = new Color(1,1,1,1);
	[HideInInspector]
	public Color targetColor = new Color(1,1,1,1);
	
	[HideInInspector]
	public float colorProgress = 1;
	
	[HideInInspector]
	public bool drop = false;
	
	[HideInInspector]
	public bool fade = false;
	
	[HideInInspector]
	public bool unlocked = false;
	
	[HideInInspector]
	public GameObject triggerObject;
	
	private Color glassColor;
	
	[HideInInspector]
	public float alpha;
	
	public Material unlockedMaterial;
	
	void Awake () {
		// The original alpha is cached so the colour blends keep the tile's transparency.
		alpha = gameObject.renderer.material.color.a;
		if(glass) {
			glassColor = gameObject.renderer.material.color;
		}
	}
	
	void Start() {
		if(startCube) {
			gameObject.renderer.material.color = new Color(122f/255f,132f/255f,194f/255f);
		} else if (endCube) {
			gameObject.renderer.material.color = new Color(1,195f/255f,0);
		} else if (jumpcube) {
			gameObject.renderer.material.color = new Color(204f/255f,51f/255f,51f/255f);
		}
	}
	
	void Update () {
		// This branch is for plain tiles only. Special tiles keep the fixed colours set in Start.
		if(!startCube && !endCube && !jumpcube && !glass && !isKey && !isLock) {
			
			if(colorProgress < 1) { colorProgress += 2f*Time.deltaTime;
			} else { if(colorProgress != 1) { colorProgress = 1; if(triggerObject) { Destroy(triggerObject); } } }
			
			gameObject.renderer.material.color = Color.Lerp(new Color(startColor.r,startColor.g,startColor.b,alpha),new Color(targetColor.r,targetColor.g,targetColor.b,alpha),colorProgress);
			if(triggerObject)
			{
				triggerObject.transform.localScale = Vector3.Lerp(new Vector3(1,1,1),new Vector3(2,2,2),colorProgress);
				Color triggerColor = triggerObject.renderer.material.color;
				triggerObject.renderer.material.color = Color.Lerp(new Color(triggerColor.r,triggerColor.g,triggerColor.b,0.5f),
					new Color(triggerColor.r,triggerColor.g,triggerColor.b,0),colorProgress);
			}
			if(rampObject) {
				rampObject.renderer.material.color = gameObject.renderer.material.color;
			}
		} else {
			if(glass) {
				// A full glass cycle takes 3 s.
				if(colorProgress < 1) { colorProgress += (1/3f)*Time.deltaTime; } 
				else {
					if(colorProgress != 1) {
						colorProgress = 1;
						fade = false;
					}
				}
				
				// p drives transparency. It rises to 1 by 0.4 and falls back from 0.8, so at 0.2
				// and at 0.9 the glass is half faded. Between 0.4 and 0.8 the glass is fully clear
				// and drop is set.
				float p = 1;
				if(colorProgress <= 0.4f) {
					p = colorProgress*2.5f;
				}
				if(colorProgress >= 0.8f) {
					p = (1-colorProgress)*5f;
				}
				if(colorProgress > 0.4f && colorProgress < 0.8f) {
					drop = true;
				} else {
					drop = false;
				}
				gameObject.renderer.material.color = Color.Lerp(new Color(glassColor.r,glassColor.g,glassColor.b,0.5f),new Color(glassColor.r,glassColor.g,glassColor.b,0f),p);
			}
		}
	}
	
	void OnDrawGizmosSelected() {
		if(jumpcube) {
			Gizmos.color = Color.red;
			Gizmos.DrawLine(transform.position,new Vector3(jumpPosition.x,transform.position.y,jumpPosition.y));
		} else if (ramp) {
			if(rampObject) {
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(new Vector3(transform.position.x,transform.position.y+1,transform.position.z),
					new Vector3(rampTo.x,transform.position.y+1,rampTo.y));
			}
		}
	}
}
