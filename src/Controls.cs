/*
 * Moves the player cube one grid tile at a time and animates each step, jump, and level drop-in or
 * rise-out over several frames. Update picks one action per frame: a pending jump, a camera focus,
 * the start/end animation, or a normal Move that reads touch or arrow-key input. Goto looks up the
 * target tile in levelData.cubes, applies its effect (score, penalty, ramp, lock, key, jump,
 * glass, end) and sets the positions and rotations that Move then interpolates. The progress
 * fields run from 0 to 1, and jumps, focus and start/end wait until moveProgress is at least 1, so
 * the current step always finishes first.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using PlayGameServices = GooglePlayGames.PlayGamesPlatform;


public class Controls : MonoBehaviour {
	public List<AudioClip> knocks = new List<AudioClip>();
	/// <summary>
	/// Starts at 1 so no step is in progress when play begins. Move snaps it to exactly 1 before it
	/// reads input, and Update's glass check tests for exactly 1.
	/// </summary>
	private float moveProgress = 1f;
	/// <summary>
	/// Start replaces this with a sixteenth of the screen width (a 1280 px screen gives 80 px).
	/// Touches closer than this to the cube count as taps on it, and touches farther away steer.
	/// </summary>
	private float fingerdistance = 48f;
	
	/// <summary>
	/// This is the peak lift of the hop. Goto sets it to 0.5 on flat tiles and to 0.75 or 0 around
	/// ramps.
	/// </summary>
	private float jumpHeight = 0.5f;
	private float startEndprogress;
	
	private float jumpProgress;
	
	private Vector2 currentPosition = new Vector2(0, 0);
	private Vector2 lastPosition = new Vector2(0, 0);
	private Quaternion currentRotation;
	private Quaternion lastRotation;
	
	/// <summary>
	/// True at load, so the drop-in animation runs before any input is read.
	/// </summary>
	private bool starting = true;
	private bool ending = false;
	
	private bool jumping = false;
	private Vector2 jumpPosition = new Vector2(0,0);
	/// <summary>
	/// Goto sets this when a key unlocks a lock, and Update clears it after asking CameraFollow to
	/// focus on focusObject.
	/// </summary>
	public static bool focusactive = false;
	
	public GameObject focusObject;
	private CubeSpecs currentCubeSpecs;
	public LevelData levelData;
	public GameObject triggerObject;
	public GameObject PlayerCube;
	public GameObject Trail;
	
	public ScoreHandler scoreHandler;
	public Material unlockMaterial;
	public static Material staticUnlockMaterial;
	
	private AudioSource playerKnock;
	
	/// <summary>
	/// True only while the cube stands on the start tile. Map mode is allowed only then and is
	/// switched off elsewhere.
	/// </summary>
	public static bool onMap = true;
	/// <summary>
	/// This is where the cube is sent when a glass tile under it drops away.
	/// </summary>
	private Vector2 dropPosition = new Vector2(0,0);
	
	private bool firsttap = false;
	private float taptime = 0;
	
	private Vector3 startCubeOffset = new Vector3(0,0,0);
	private Vector3 cubeOffset = new Vector3(0,0,0);
	private Vector3 realCubeOffset = new Vector3(0,0,0);
	
	public float speed = 5f;
	private bool onRamp = false;
	private bool onGlass = false;
	/// <summary>
	/// This holds the ramp end that straightRamp saw last, which leavingRamp compares against.
	/// </summary>
	private Vector2 lastRamp = new Vector2(0,0);
	
	
	void Start () {
		onMap = true;
		staticUnlockMaterial = unlockMaterial;
		if(Trail) {
			Trail.particleSystem.enableEmission = false;
		}
		// Grid coordinates are whole numbers, and the Vector2's y holds world z.
		currentPosition = new Vector2(Mathf.Round(transform.position.x), Mathf.Round(transform.position.z));
		currentRotation = PlayerCube.transform.rotation;
		fingerdistance = 0.0625f*Screen.width;
		
		// The first start tile with a live object becomes the drop-back point.
		foreach (LevelData.cube c in levelData.cubes) {
			if(c.cubeObject && c.cubeSpecs.startCube) {
				dropPosition = c.location;
				break;
			}
		}
		
		playerKnock = PlayerCube.AddComponent<AudioSource>();
		
	}
	
	void Map() {
		if(Input.touchCount > 0) {
			// Only the newest touch, and only in its Began phase, is read, so a held finger
			// toggles nothing twice.
			if(Input.GetTouch(Input.touchCount-1).phase == TouchPhase.Began) {
				if(!CameraFollow.mapMode) {
					Vector3 cubePosition = Camera.main.WorldToScreenPoint(gameObject.transform.position);
					Vector2 cubePoint = new Vector2(cubePosition.x, cubePosition.y);
					
					Vector2 position = Input.GetTouch(Input.touchCount-1).position;
					
					// A first tap on the cube opens a one-second window, and a second tap inside
					// it turns on map mode. The touch path leaves firsttap set until the window
					// runs out.
					if(Vector2.Distance(cubePoint,position) < fingerdistance) {
						if(!firsttap) {
							taptime = 1f;
							firsttap = true;
						} else {
							CameraFollow.mapMode = true;
						}
					}
				} else {
					// Any new touch while map mode is on turns it off.
					CameraFollow.mapMode = false;
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Return)) {
			if(!CameraFollow.mapMode) {
				if(!firsttap) {
					taptime = 1f;
					firsttap = true;
				} else {
					CameraFollow.mapMode = true;
					firsttap = false;
				}
			} else {
				CameraFollow.mapMode = false;
			}
		}
		if(taptime > 0) {
			taptime -= Time.deltaTime;
		} else {
			// Once the countdown passes zero it is snapped to 0, which ends the tap window exactly
			// once.
			if(taptime != 0f) {
				taptime = 0;
				firsttap = false;
			}
		}
	}
	
	void Update () {
		if(!HUDHandler.showingMenu) {
			// Only one branch runs per frame. A jump or focus requested mid-step waits until Move
			// has brought moveProgress to 1.
			if(jumping && moveProgress >= 1) {
				Jump();
			} else if(focusactive && moveProgress >= 1) {
				CameraFollow.FocusThis(focusObject,Camera.main.transform.position);
				focusactive = false;
			} else if ((starting && moveProgress >= 1) || (ending && moveProgress >= 1)){
				StartEnd();
			} else if(!CameraFollow.mapMode) {
				Move();
			}
			
			if(onMap) {
				Map();
			} else {
				if(CameraFollow.mapMode) {
					CameraFollow.mapMode = false;
				}
			}
			// Glass sets drop while it is see-through. Standing on it then starts a jump back to
			// the start tile.
			if(moveProgress == 1 && onGlass) {
				if(currentCubeSpecs.drop && !jumping) {
					jumpPosition = dropPosition;
					jumping = true;
					jumpProgress = 0;
				}
			}
		}
	}
	
	void Jump() {
		if(Trail) {
			Trail.particleSystem.enableEmission = true;
		}
		PlayerCube.GetComponent<ScaleByMusic>().enabled = false;
		if(jumpProgress < 1) {
			// The rate is divided by distance so longer jumps take longer. With speed 5 and a
			// 2-tile jump, it advances 10 per second, so the jump takes 0.1 s.
			jumpProgress += speed/Vector3.Distance(currentPosition,jumpPosition)*4*Time.deltaTime;
		} else {
			// This branch runs on the first frame at or past 1 and clears jumping, so scoring and
			// landing happen once, even when the steps add up to exactly 1.
			if(jumping) {
				jumpProgress = 1;
				jumping = false;
				
				foreach (LevelData.cube c in levelData.cubes) {
					if(c.location == jumpPosition) {
						// Only plain tiles score on landing. A first landing gives +10, and a
						// repeat landing costs 10 once, after which the tile is marked overused.
						if(!c.cubeSpecs.jumpcube && !c.cubeSpecs.startCube && !c.cubeSpecs.endCube) {
							if(!c.used) {
								scoreHandler.Add(10);
								c.Use(PlayerCube.renderer.material.color,triggerObject);
							} else {
								if(!c.overused) {
									scoreHandler.Remove(10);
									c.OverUse();
								}
							}
						}
						break;
					}
				}
				
				playerKnock.clip = knocks[Random.Range(0,knocks.Count)];
				playerKnock.Play();
				
				if(Trail) {
					Trail.particleSystem.enableEmission = false;
				}
				currentPosition = jumpPosition;
				PlayerCube.GetComponent<ScaleByMusic>().enabled = true;
			}
		}
		transform.position = Vector3.Lerp(
			new Vector3(currentPosition.x,transform.position.y,currentPosition.y),
			new Vector3(jumpPosition.x,transform.position.y,jumpPosition.y),
			jumpProgress);
		
		float progress = 0;
		// Vector3.Lerp clamps t to 1, so the cube shrinks to nothing by jumpProgress 1/3. It stays
		// hidden until 2/3, then grows back to full size at 1.
		if(jumpProgress <= 0.5f) {
			progress = jumpProgress*3;
		} else {
			progress = 3-jumpProgress*3;
		}
		
		PlayerCube.transform.localScale = Vector3.Lerp(
			new Vector3(1,1,1),
			new Vector3(0,0,0),
			progress);
	}
	
	void StartEnd() {
		if(startEndprogress < 1) {
			// The animation takes 0.8 s. The != 1 check below makes the completion code run once,
			// and Goto resets this to 0 when an end tile is reached.
			startEndprogress += 1.25f*Time.deltaTime;
		} else {
			if(startEndprogress != 1) {
				startEndprogress = 1;
				
				if(starting) {
					starting = false;
				}
				if(ending) {
					// This runs after the cube has risen out, then hides the cube's mesh.
					scoreHandler.InitiateFinish();
					PlayerCube.GetComponent<MeshRenderer>().enabled = false;
				}
			}
				
		}
		
		if(starting) {
			// Only y is animated: the cube drops from height 10 to 0, and on ending it rises back
			// to 10.
			PlayerCube.transform.position = Vector3.Lerp(
				new Vector3(PlayerCube.transform.position.x,10,PlayerCube.transform.position.z),
				new Vector3(PlayerCube.transform.position.x,0,PlayerCube.transform.position.z),
				startEndprogress);
		}
		if(ending) {
			PlayerCube.transform.position = Vector3.Lerp(
				new Vector3(PlayerCube.transform.position.x,0,PlayerCube.transform.position.z),
				new Vector3(PlayerCube.transform.position.x,10,PlayerCube.transform.position.z),
				startEndprogress);
		}
	}
	
	void Move() {
		if(moveProgress < 1) {
			// lastPosition and currentPosition are one tile apart, so with speed 5 a step lasts
			// 0.2 s.
			moveProgress += speed/Vector2.Distance(lastPosition,currentPosition)*Time.deltaTime;
		} else {
			if(moveProgress != 1) {
				moveProgress = 1;
			} else if(CameraFollow.Focus == null) {
				if(Application.platform == RuntimePlatform.Android) {
					if(Input.touchCount > 0) {
						Vector3 cubePosition = Camera.main.WorldToScreenPoint(gameObject.transform.position);
						Vector2 cubePoint = new Vector2(cubePosition.x, cubePosition.y);
						
						Vector2 position = Input.GetTouch(Input.touchCount-1).position;
						// The screen is split into quadrants around the cube. Left-below gives
						// Left, left-above Up, right-below Down, and right-above Right.
						if(Vector2.Distance(cubePoint,position) > fingerdistance) {
							if(position.x < cubePosition.x) {
								if(position.y < cubePosition.y) {
									Left();
								} else {
									Up();
								}
							} else if(position.y < cubePosition.y) {
								Down();
							} else {
								Right();
							}
						}
					} else {
						// Direction calls are ignored while a hint shows. A frame with no touch
						// (or no arrow key, below) dismisses the hint.
						if(Tutorial.showingHint) {
							Tutorial.showingHint = false;
						}
					}
				}
				else {
					if(Input.GetKey(KeyCode.LeftArrow)) {
						Left();
					} else if(Input.GetKey(KeyCode.RightArrow)) {
						Right();
					} else if(Input.GetKey(KeyCode.DownArrow)) {
						Down();
					} else if(Input.GetKey(KeyCode.UpArrow)) {
						Up();
					} else {
						if(Tutorial.showingHint) {
							Tutorial.showingHint = false;
						}
					}
				}
			}
		}
		
		realCubeOffset = Vector3.Lerp(startCubeOffset,cubeOffset,moveProgress);
		
		transform.position = Vector3.Lerp(
			new Vector3(lastPosition.x,0,lastPosition.y)+realCubeOffset,
				new Vector3(currentPosition.x,0,currentPosition.y)+realCubeOffset,
				moveProgress);
		
		float progress = 0;
		// The hop peaks at mid-step, where t is 0.5. With jumpHeight 0.5 the cube rises at most
		// 0.25.
		if(moveProgress <= 0.5f) {
			progress = moveProgress;
		} else {
			progress = 1-moveProgress;
		}
		
		PlayerCube.transform.localPosition = Vector3.Lerp(
			new Vector3(PlayerCube.transform.localPosition.x,0,PlayerCube.transform.localPosition.z),
			new Vector3(PlayerCube.transform.localPosition.x,jumpHeight,PlayerCube.transform.localPosition.z),
			progress);
		PlayerCube.transform.rotation = Quaternion.Lerp(lastRotation,currentRotation,moveProgress);
	}
	
	public void Left() {
		if(!Tutorial.showingHint) {
			Vector2 direction = new Vector2(-1,0);
			Goto(direction);
		}
	}
	public void Right() {
		if(!Tutorial.showingHint) {
			Vector2 direction = new Vector2(1,0);
			Goto(direction);
		}
	}
	public void Down() { 
		if(!Tutorial.showingHint) {
			Vector2 direction = new Vector2(0,-1);
			Goto(direction);
		}
	}
	public void Up() {
		if(!Tutorial.showingHint) {
			Vector2 direction = new Vector2(0,1);
			Goto(direction);
		}
	}
	
	/// <summary>
	/// This always records ramp in lastRamp, even when it returns false. It returns true when the
	/// step keeps the same direction through the ramp: current (0,0), target (1,0) and ramp end
	/// (2,0) give (1,0) on both sides.
	/// </summary>
	public bool straightRamp(Vector2 current, Vector2 target, Vector2 ramp) {
		
		lastRamp = ramp;
		
		if(target-current == ramp-target) {
			return true;
		} else {
			return false;
		}
	}
	public bool leavingRamp(Vector2 current, Vector2 target) {
		if(target == lastRamp) {
			return false;
		} else {
			return true;
		}
	}
	
	public void Goto(Vector2 newP) {
		// newP is a unit direction, and newPosition is the neighbouring tile.
		Vector2 newPosition = newP+currentPosition;
		
		Vector2 rampToV = new Vector2(0,0);
		bool walkable = false;
		bool onRampB = false;
		bool glassR = false;
		bool overusedR = false;
		bool onMapR = false;
		CubeSpecs specsR = null;
		// Only the first live tile at the target is used. With no such tile, walkable stays false
		// and nothing happens.
		foreach (LevelData.cube c in levelData.cubes) {
			if(c.cubeObject && c.location == newPosition) {
				walkable = true;
				if(c.cubeSpecs.startCube) {
					onMapR = true;
				} else {
					onMapR = false;
				}
				specsR = c.cubeSpecs;
				// Re-entering a used non-ramp tile costs 10 once and has no other effect.
				if(c.used && !c.cubeSpecs.ramp) {
					if(!c.overused) {
						c.OverUse();
						scoreHandler.Remove(10);
						overusedR = true;
					}
				} else {
					if(c.cubeSpecs.endCube) {
						ending = true;
						startEndprogress = 0;
					} else if (c.cubeSpecs.jumpcube) {
						jumping = true;
						jumpPosition = c.cubeSpecs.jumpPosition;
						jumpProgress = 0;
						
						if(GooglePlay.authenticated)
						{
							((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_JUMP_ACHIEVEMENT_ID",1 ,(bool success) => {
							});
						}
						
					} else if(c.cubeSpecs.glass) {
						c.cubeSpecs.fade = true;
						glassR = true;
					} else if (c.cubeSpecs.ramp) {
						onRampB = true;
						rampToV = c.cubeSpecs.rampTo;
						
						// Only a straight entry scores on a ramp. A side entry is refused further
						// down.
						if(straightRamp(currentPosition,newPosition,rampToV)) {
							if(c.used) {
								if(!c.overused) {
									c.OverUse();
									scoreHandler.Remove(10);
									overusedR = true;
								}
							} else {
								c.Use(PlayerCube.renderer.material.color,triggerObject);
								scoreHandler.Add(10);
							}
							if(GooglePlay.authenticated)
							{
								((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_RAMP_ACHIEVEMENT_ID",1 ,(bool success) => {
								});
							}
						}
					} else if (c.cubeSpecs.isLock) {
						// A lock blocks the step until a key has unlocked it.
						if(!c.cubeSpecs.unlocked) {
							walkable = false;
						}
					} else if (c.cubeSpecs.isKey) {
						// The first lock with the same keyString is unlocked, and the camera is
						// asked to show it. The key tile itself neither scores nor is used.
						foreach (LevelData.cube m in levelData.cubes) {
							if(m.cubeObject && m.cubeSpecs.isLock && m.cubeSpecs.keyString == c.cubeSpecs.keyString) {
								if(!m.cubeSpecs.unlocked) {
									m.cubeSpecs.unlocked = true;
									Controls.focusactive = true;
									focusObject = m.cubeObject;
								}
								break;
							}
						}
					} else if (!c.cubeSpecs.startCube) {
						c.Use(PlayerCube.renderer.material.color,triggerObject);
						scoreHandler.Add(10);
					}
				}
				break;
			}
		}
		
		if(walkable) {
			playerKnock.clip = knocks[Random.Range(0,knocks.Count)];
			playerKnock.Play();
			
			if(Tutorial.onBlack) {
				// The tutorial's onBlack flag is cleared unless this step only took a penalty.
				if(!overusedR) {
					Tutorial.onBlack = false;
				}
			}
			
			// Stepping onto a ramp from the side plays the knock but does not move the cube, so
			// the player keeps the tile they are on.
			if(onRampB && !straightRamp(currentPosition,newPosition,rampToV)) {
				return;
			}
			
			onMap = onMapR;
			currentCubeSpecs = specsR;
			onGlass = glassR;
			
			// Values above 0.8 include glass's idle value of 1, so stepping on settled glass
			// starts its fade cycle. A step during the cycle leaves it running.
			if(onGlass && currentCubeSpecs.colorProgress > 0.8f) {
				currentCubeSpecs.colorProgress = 0;
			}
			
			lastPosition = currentPosition;
			currentPosition = newPosition;
			
			Vector3 newRotation = new Vector3(0,0,0);
			
			// The cube rolls 90° about the axis across the move direction. Entering a ramp tilts
			// it 62.5°, and continuing to the ramp end adds 117.5°, for 180° over the two steps.
			if(onRampB) {
				if(onRamp) {
					newRotation = new Vector3(newP.y*90,0,newP.x*-90);
					jumpHeight = 0.75f;
				} else {
					newRotation = new Vector3(newP.y*62.5f,0,newP.x*-62.5f);
					jumpHeight = 0f;
				}
				
				// While on a ramp, the cube is shifted 0.2 back and 0.2 up. Move blends to this
				// offset from wherever the last offset stood.
				cubeOffset = new Vector3(newP.x*-0.2f,0.2f,newP.y*-0.2f);
				
			} else {
				if(onRamp) {
					if(leavingRamp(currentPosition,newPosition)) {
						newRotation = new Vector3(newP.y*62.5f,0,newP.x*-62.5f);
						jumpHeight = 0f;
					} else {
						newRotation = new Vector3(newP.y*117.5f,0,newP.x*-117.5f);
						jumpHeight = 0.75f;
					}
				} else {
					newRotation = new Vector3(newP.y*90,0,newP.x*-90);
					jumpHeight = 0.5f;
				}
				cubeOffset = new Vector3(0,0,0);
			}
			startCubeOffset = realCubeOffset;
			
			
			lastRotation = PlayerCube.transform.rotation;
			
			// A throwaway object applies newRotation in world space on top of the current
			// rotation. The result becomes the rotation Move will reach.
			GameObject go = new GameObject("temp:delete");
			go.transform.rotation = lastRotation;
			go.transform.Rotate(newRotation,Space.World);
			currentRotation = go.transform.rotation;
			
			onRamp = onRampB;
			Destroy(go);
			
			// Setting this to 0 starts the step animation in Move on the next frame.
			moveProgress = 0;
		}
	}
}
