/*
 * Drives a camera rig with four behaviours. Normally it smoothly follows the player. Total-cam
 * mode flies it to the centre point while spinning and zooming out. Map mode moves and zooms
 * without spinning. A focus sequence set through the static FocusThis visits an object and then
 * returns. Other code toggles the static totalCam and mapMode flags, and the zoom is applied to a
 * child camera.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	
	public GameObject Player;
	public GameObject Centerpoint;
	public int speed = 10;
	public static bool totalCam = false;
	public static bool mapMode = false;
	bool lastMapMode;
	bool lastTotalCam;
	
	public static GameObject Focus = null;
	string focussedName = string.Empty;
	Camera subCam;
	Quaternion startRotation;
	
	float finishSize = 8f;
	float startSize = 4f;
	float animationProgress = 1f;
	static float focusCount1 = 0;
	static float focusCount2 = 0;
	static float focusCount3 = 0;
	float multiplier;
	static Vector3 focusStart;

	// Use this for initialization
	void Awake () {
		// Static fields keep their values across scene loads, so they are reset here.
		totalCam = false;
		mapMode = false;
		lastMapMode = mapMode;
		lastTotalCam = totalCam;

	}
	  
	void Start () {
		startRotation = transform.rotation;
		transform.position = Player.transform.position;
		foreach (Transform child in gameObject.transform){
			if(child.gameObject.camera){
				subCam = child.gameObject.camera;
				break;
			}
		}
		
		
		// Zoom-out size is the centre point's distance from the world origin, rounded; a centre
		// point at (3, 0, 4) gives 5.
		finishSize = Mathf.RoundToInt(Vector3.Distance(Vector3.zero,Centerpoint.transform.position)*1);
		// A child with a Camera component is required, and the first one found is used.
		startSize = subCam.orthographicSize;
		subCam.transform.localPosition = new Vector3(-10,14.75f,-10);
		
	}
	
	void Update () {
		
		if(Focus == null){
			// Flipping either mode restarts animationProgress, which then climbs to 1 over one
			// second.
			if(lastMapMode!=mapMode){
				animationProgress = 0;
			}
			
			if(lastTotalCam!=totalCam){
				animationProgress = 0;
			}
			
			lastMapMode = mapMode;
			lastTotalCam = totalCam;
			
			if(animationProgress < 1){
				animationProgress += Time.deltaTime;
			} else if (animationProgress != 1){
				animationProgress = 1;	
			}
			
			if(totalCam){
				
				// The spin eases in over half a second. multiplier is never reset, so later
				// entries start at full speed.
				if(multiplier < 1){
					multiplier += Time.deltaTime*2;
				} else if (multiplier != 1){
					multiplier = 1;	
				}
				
				transform.position = Vector3.Lerp(Player.transform.position, Centerpoint.transform.position-new Vector3(0,1,0), animationProgress);
				transform.Rotate(new Vector3(0,(speed*10)*Time.deltaTime*multiplier,0),Space.Self);
				
				subCam.orthographicSize = Mathf.Lerp(startSize,finishSize,animationProgress);
	        
	        } else if (mapMode){
				
				// Doubling t finishes the move in half a second; Mathf and Vector3 Lerp clamp t at
				// 1.
				transform.position = Vector3.Lerp(Player.transform.position, Centerpoint.transform.position, animationProgress*2);
				
				subCam.orthographicSize = Mathf.Lerp(startSize,finishSize,animationProgress*2);
			
			} else {
				// Moves a fixed fraction of the remaining gap each frame: speed 10 at 0.02 s per
				// frame closes 20%.
				transform.position = Vector3.Lerp(transform.position, Player.transform.position, speed*Time.deltaTime);
				subCam.orthographicSize = Mathf.Lerp(subCam.orthographicSize,4,animationProgress*2);
			}
		} else {
			// Three one-second counters run in turn. The first flies from focusStart to the
			// target, and the second holds on the target. The third flies back to the player,
			// after which Focus and Controls.focusactive are cleared.
			if(focusCount1<1){
				focusCount1+=Time.deltaTime;
			} else if (focusCount1!=1){
				focusCount1 = 1;	
			}
			
			if(focusCount1==1&&focusCount2<1){
				focusCount2+=Time.deltaTime;
			} else if (focusCount1==1&&focusCount2!=1){
				focusCount2 = 1;	
			}
			
			if(focusCount2==1&&focusCount3<1){
				focusCount3+=Time.deltaTime;
			} else if (focusCount2==1&&focusCount3!=1){
				focusCount3 = 1;	
			}
			
			if(focusCount1<1){
				transform.position = Vector3.Lerp(focusStart,Focus.transform.position,focusCount1);
			} else if(focusCount2<1) {
				// Halfway through the hold, the target gets the shared unlock material while its
				// previous colour is kept.
				if(focusCount2 > 0.5f && Focus.renderer.material != Controls.staticUnlockMaterial){
					
					Color newColor = Focus.renderer.material.color;
					Focus.renderer.material = Controls.staticUnlockMaterial;
					Focus.renderer.material.color = newColor;
				}
				transform.position = Focus.transform.position;
			} else if(focusCount3<1){
				transform.position = Vector3.Lerp(Focus.transform.position,Player.transform.position, focusCount3);
			} else {
				Controls.focusactive = false;
				Focus = null;
			}
		}
	}
		
	/// <summary>
	/// Resetting all counters lets a new call restart the sequence even mid-way.
	/// </summary>
	public static void FocusThis(GameObject obj, Vector3 fromPos){
		
		Debug.Log("FOCUS: "+obj);
		focusStart = fromPos;
		focusCount1 = 0;
		focusCount2 = 0;
		focusCount3 = 0;
		Focus = obj;
		
		
	}
	
		
}
