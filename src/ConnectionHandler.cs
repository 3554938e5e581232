/*
 * Runs a two-player real-time match in which each side's cube steps across level cells. SetStart
 * assigns the red and blue participants and marks the local one. Update then plays a countdown and
 * a timed round. Only the local cube reads input in Move, and each accepted step in Goto sets a
 * new target, broadcasts "pos|x|y|time" to the room and triggers the level cell. SetPlayer applies
 * the same message from the other device. Both cubes animate from lastPosition to newPosition
 * through animationProgress, and Finish scores used cells and leaves the room when gameTime runs
 * out.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;


public class ConnectionHandler : MonoBehaviour{

	public HUDHandler hudHandler;

	private string ownId;

	[System.Serializable]
	public class player{

		public GameObject cube;
		public GameObject insideCube;
		public multiColorCycle colorCycle;

		public Vector2 lastPosition;
		public Vector2 currentPosition;
		public Vector2 newPosition;

		public Quaternion lastRotation;
		public Quaternion newRotation;
		/// <summary>
		/// Runs from 0 to 1 between lastPosition and newPosition; Move takes input only when it is
		/// exactly 1.
		/// </summary>
		public float animationProgress;

		public Participant participant;

		public bool red;
		public bool blue;

		public bool self;

	}

	public float speed = 5f;
	public float fingerdistance = 48f;
	public float countdown = 3f;
	public float gameTime = 30f;

	public player redPlayer;
	public player bluePlayer;

	public Level level;

	public GUIText redName;
	public GUIText blueName;

	public bool play;
	public bool ingame;
	public bool finished;

	public AudioSource music;

	/// <summary>
	/// Set in SetStart; the times sent with each move are seconds since this moment.
	/// </summary>
	private float startTime;




	public float camTargetRot = 90f;
	public CameraFollow cameraFollow;
	public GameObject countDown;
	public GUIText counterText;

	private float labeloffset = 120f;

	private int blueScore;
	private int redScore;

	public GUIText blueScoreText;
	public GUIText redScoreText;

	public GUIText verdictText;

	void Start(){
		// Thresholds scale with the screen, so a 1080x1920 screen gives fingerdistance 67.5 px and
		// labeloffset 300 px.
		fingerdistance = 0.0625f * Screen.width;
		labeloffset = 0.15625f * Screen.height;

		redName.text = string.Empty;
		blueName.text = string.Empty;
	}
	
	/// <summary>
	/// Update and NameLabel read both participants, so this has to run before play or ingame
	/// becomes true.
	/// </summary>
	public void SetStart(Participant red, Participant blue, string myId){
		
		startTime = Time.time;

		redPlayer.participant = red; //reds name
		bluePlayer.participant = blue; //blues name

		ownId = myId;

		if(redPlayer.participant.ParticipantId == ownId){
			//your name is red
			cameraFollow.Player = redPlayer.cube;
			// Red looks from 180 degrees and blue from 0, so each player sees the board from their
			// own side; Update eases the camera toward this angle.
			camTargetRot = 180f;

			redPlayer.colorCycle.current = true;

			redPlayer.self = true;

		}

		if(bluePlayer.participant.ParticipantId == ownId){


			cameraFollow.Player = bluePlayer.cube;
			camTargetRot = 0f;

			bluePlayer.colorCycle.current = true;

			bluePlayer.self = true;

		}

		music.Play();



	}
	
	void Update () {


		if(play){

			if(!countDown.activeSelf){
				countDown.SetActive(true);
			}

			// Starting from 3, the text shows "3", "2" and "1" for a second each. Play begins at
			// 0, and "GO!" stays up until -1, when the overlay hides.
			countdown -= Time.deltaTime;

			if(countdown <= 0f){
				ingame = true;
			
			}

			if(countdown <= -1f){
				play = false;
				countDown.SetActive(false);
			}

			if(countdown > 2f){
				counterText.text = "3";

			}else if(countdown > 1f){
				counterText.text = "2";

			}else if(countdown > 0f){
				counterText.text = "1";

			}else{
				counterText.text = "GO!";
			}

		}

		if(ingame && !finished){

			gameTime -= Time.deltaTime;

			// Setting finished stops this whole block, so Finish runs once per match.
			if(gameTime <= 0f){
				finished = true;
				Finish();
			}



			SetAnimationProgress(redPlayer);
			SetAnimationProgress(bluePlayer);


			// Only the local cube is moved from input; the remote cube is driven by SetPlayer.
			if(redPlayer.participant.ParticipantId == ownId){
				Move(redPlayer);
			}

			if(bluePlayer.participant.ParticipantId == ownId){
				Move(bluePlayer);
			}
		}

		//always change the text
		if(play || ingame){
			// Labels follow the cubes during both the countdown and the round.
			NameLabel(redPlayer, redName);
			NameLabel(bluePlayer, blueName);
		}

		// Each frame covers about 3 × deltaTime of the remaining angle, so the turn eases out.
		cameraFollow.transform.rotation = Quaternion.Slerp(cameraFollow.transform.rotation, Quaternion.Euler(0, camTargetRot, 0f), Time.deltaTime * 3f);

	}

	void NameLabel(player p, GUIText textobject){

		Vector3 screenpos = Camera.main.WorldToScreenPoint(p.cube.transform.position);
		Vector2 labelpos = new Vector2(screenpos.x, screenpos.y + labeloffset);

		textobject.text = p.participant.DisplayName;
		textobject.pixelOffset = labelpos;
	}

	void Finish(){

		Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1",	100.0, (bool success) => {	});

		// The room is left first; scoring below uses only the local copy of the level.
		PlayGamesPlatform.Instance.RealTime.LeaveRoom();


		// Each cell gives 10 points to every side that used it, so a cell used by both counts for
		// both.
		foreach(Level.cube c in level.cubes){

			if(c.usedred)
				redScore += 10;
			if(c.usedblue)
				blueScore += 10;
		}

		blueScoreText.text = blueScore.ToString();
		redScoreText.text = redScore.ToString();

		

		//verdict
		if(redScore == blueScore){
			verdictText.text = "DRAW";

		}else{

			// The verdict is written only for the side marked self; if neither is self, the text
			// keeps its previous value.
			if(redPlayer.self){
				if(redScore > blueScore){
					verdictText.text = "YOU WON";

				}else{
					verdictText.text = "YOU LOST";
				}
			}

			if(bluePlayer.self){
				if(blueScore > redScore){
					verdictText.text = "YOU WON";
					
				}else{
					verdictText.text = "YOU LOST";
				}
			}



		}

		// The achievement increments hang on the verdict text set just above.
		if(verdictText.text == "YOU WON"){
			//give achievement
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_2", 1, (bool success) => {	});
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1, (bool success) => {	});
			((PlayGamesPlatform)Social.Active).IncrementAchievement("YOUR_ACHIEVEMENT_ID_4", 1, (bool success) => {	});
		}

		hudHandler.ShowMenu("finishmp");
	}

	void SetAnimationProgress(player p){

		

		if(p.animationProgress < 1f){
			// Dividing by the step length makes the cube move at speed units per second: a unit
			// step at speed 5 takes 0.2 s. If both positions coincide, the division gives infinity
			// and the next frame clamps to 1.
			p.animationProgress += (speed/Vector2.Distance(p.lastPosition, p.newPosition))  * Time.deltaTime;
		}else if(p.animationProgress != 1f){
			// Snapping to exactly 1 matters because Move compares with ==.
			p.animationProgress = 1f;
		}

		//vector position
		p.currentPosition = Vector2.Lerp(p.lastPosition, p.newPosition, p.animationProgress);

		//apply position
		p.cube.transform.position = new Vector3(p.currentPosition.x, 0, p.currentPosition.y);

		//rotation!
		p.insideCube.transform.rotation = Quaternion.Slerp(p.lastRotation, p.newRotation, p.animationProgress);
		
		//make it jump insdie
		float jumpHeight = 0f;
		
		// jumpHeight peaks at 0.5 mid-step, so the inner cube rises to local y 0.25 and lands back
		// at 0.
		if(p.animationProgress <= .5f ){
			jumpHeight = p.animationProgress;
		}else{
			jumpHeight = 1f - p.animationProgress;
		}
		
		//make it jump
		p.insideCube.transform.localPosition = Vector3.Lerp( new Vector3(p.insideCube.transform.localPosition.x, 0, p.insideCube.transform.localPosition.z), new Vector3(p.insideCube.transform.localPosition.x, 0.5f, p.insideCube.transform.localPosition.z), jumpHeight);
		
	}

	/// <summary>
	/// Rolls the inner cube toward the step direction by applying a world-space turn to a throwaway
	/// object. (1,0) gives -90° about z, and (0,1) gives +90° about x. It must run after
	/// newPosition is updated.
	/// </summary>
	void Rotation(player p){
		
		Vector2 direction = p.newPosition - p.lastPosition;

		// Starting from the previous target lets successive rolls accumulate.
		p.lastRotation = p.newRotation;
		GameObject temp = new GameObject("temp:delete");
			
		temp.transform.rotation = p.lastRotation;
		
		Vector3 angle = new Vector3(direction.y * 90, 0, direction.x * (-90));
	
		
		temp.transform.Rotate(angle, Space.World);
	
		p.newRotation = temp.transform.rotation;

		Destroy(temp);
		
	}

	void Move(player p){

		if(p.animationProgress == 1f){
			
			if(Application.platform == RuntimePlatform.Android){
				
			
				
				if(Input.touchCount > 0){
					
					
					Vector3 screenpos = Camera.main.WorldToScreenPoint(p.cube.transform.position);
					Vector2 playerScreenPos = new Vector2(screenpos.x, screenpos.y);
					// Only the most recent touch steers.
					Vector2 touchPosition = Input.GetTouch(Input.touchCount -1).position;
					
					// Touches within fingerdistance of the cube are ignored.
					if(Vector2.Distance(playerScreenPos, touchPosition) > fingerdistance){
						
						//red
						if(p.red){
							//left
							if(touchPosition.x < playerScreenPos.x){
								// Screen quadrants map to grid directions differently for red and
								// blue because their cameras face opposite ways.
								if(touchPosition.y < playerScreenPos.y){
									Right(p);			
								}else{
									Down(p);
								}
							}else{
								if(touchPosition.y < playerScreenPos.y){
									Up(p);
								}else{
									Left(p);
								}
							}
						}
						
						//blue
						if(p.blue){
							//left
							if(touchPosition.x < playerScreenPos.x){
								if(touchPosition.y < playerScreenPos.y){
									Left(p);
								}else{
									Up(p);
								}
							}else{
								if(touchPosition.y < playerScreenPos.y){
									Down(p);
								}else{
									Right(p);
								}
							}
						}
					}	
					
				}
				
			}else{
				// Only one key acts per frame, checked in the order left, right, down, up.
				if(Input.GetKey(KeyCode.LeftArrow)){
					Left(p);
					
				}else if(Input.GetKey(KeyCode.RightArrow)){
					Right(p);
				}else if(Input.GetKey(KeyCode.DownArrow)){
					Down(p);
				}else if(Input.GetKey(KeyCode.UpArrow)){
					Up(p);
				}
			}	
			
		}
		
		
	}

	public void Left(player p){
		Vector2 to = new Vector2(-1, 0);
		Goto(to, p);
		
	}
	
	public void Right(player p){
		Vector2 to = new Vector2(1, 0);
		Goto(to, p);
	}
	
	public void Down(player p){
		Vector2 to = new Vector2(0, -1);
		Goto(to, p);
	}
	
	public void Up(player p){
		Vector2 to = new Vector2(0, 1);
		Goto(to, p);
	}
	
	/// <summary>
	/// Steps from the current target, not the animated position. Moves onto cells where
	/// level.Exists is false are silently dropped.
	/// </summary>
	public void Goto(Vector2 newP, player p){
		
		Vector2 supposedNewPosition = p.newPosition + newP;
		
		if(level.Exists(supposedNewPosition)){
			p.lastPosition = p.newPosition;
			p.newPosition = p.newPosition + newP;
			// Resetting progress blocks Move until this step finishes animating.
			p.animationProgress = 0;


			float ingameTime = Time.time - startTime;

			//do send
			string msg = "pos|" + p.newPosition.x + "|" + p.newPosition.y + "|" + ingameTime;
			byte[] data = toBytes(msg);
			// The first argument asks Play Games for reliable delivery.
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);

			Rotation(p);
			level.Trigger(p.red, p.blue, p.newPosition, ingameTime);

		}
		
		
	}

	/// <summary>
	/// Skips its own messages. It applies only "pos" messages with at least four parts, finite
	/// numbers and an existing cell, then matches the sender to red or blue.
	/// </summary>
	public void SetPlayer(string id, byte[] data){
		
		if(id != ownId){

			string str = fromBytes(data);
			
			Debug.Log("setting external player: " + str);
			
			string[] parts = str.Split('|');
			
			if(parts.Length >= 4 && parts[0] == "pos"){
				//set position

				float posX;
				float posY;
				float ingameTime;

				if(!float.TryParse(parts[1], out posX) || !float.TryParse(parts[2], out posY) || !float.TryParse(parts[3], out ingameTime)){
					return;
				}

				if(float.IsNaN(posX) || float.IsInfinity(posX) || float.IsNaN(posY) || float.IsInfinity(posY) || float.IsNaN(ingameTime) || float.IsInfinity(ingameTime)){
					return;
				}

				Vector2 pos = new Vector2(posX, posY);

				if(!level.Exists(pos)){
					return;
				}


				// The received position replaces the target directly, with no adjacency check as
				// in Goto; the trigger happens before the rotation here.
				if(id == redPlayer.participant.ParticipantId){
					//if sent from the correct ID and its not me apply

	
					redPlayer.lastPosition = redPlayer.newPosition;
					redPlayer.newPosition = pos;
					redPlayer.animationProgress = 0;

					//and trigger level
					level.Trigger(true, false, pos, ingameTime);

					//determine the rotation
					Rotation(redPlayer);

				}

				if(id == bluePlayer.participant.ParticipantId){
					//if sent from correct id and its not me, apply

					bluePlayer.lastPosition = bluePlayer.newPosition;
					bluePlayer.newPosition = pos;
					bluePlayer.animationProgress = 0;
					
					//and trigger level
					level.Trigger(false, true, pos, ingameTime);

					//determine the rotation
					Rotation(bluePlayer);
				}
			}


		}
		
	}

	/// <summary>
	/// Both directions use UTF-8, so sent and received text match.
	/// </summary>
	private string fromBytes(byte[] bytes){
		return System.Text.Encoding.UTF8.GetString(bytes);
	}
	
	private byte[] toBytes(string str){
		return System.Text.Encoding.UTF8.GetBytes(str);
	}
}
