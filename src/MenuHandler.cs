/*
 * Slides menu pages. ShowPage drops the named page in from the top, pushes the shown page out to
 * the bottom and deactivates the rest, and Update animates this over animationTime. StartLevel
 * hides pages via "null", then the coroutine fades to black and loads the scene. The static
 * lastMenupage and showWorld outlive scene loads, so returning reopens the last page or a named
 * world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MenuHandler : MonoBehaviour {

	/// <summary>
	/// show means sliding in or visible, hide means sliding out; both are set only by ShowPage.
	/// </summary>
	[System.Serializable]
	public class page{
		public GameObject pageObject;
		public string pageName = string.Empty;
		[HideInInspector]
		public bool show ;
		[HideInInspector]
		public bool hide ;
	}

	public LevelHierarchy levelHierarchy;
	
	public List<page> Pages = new List<page>();

	private Vector3 bottomPosition = new Vector3(0, -1, 0);
	private Vector3 topPosition = new Vector3(0, 1, 0);
	private Vector3 centerPosition = new Vector3(0, 0, 0);
	public float animationTime = 1f;
	private float animationProgress;
	
	public static string lastMenupage ="start";
	public GameObject menuMusic;
	public static string showWorld = string.Empty;
	
	private bool loading;
	private bool hideAll;

	public GameObject loadingPage;
	public GUIText levelFeedback;
	public GUIText levelFeedbackShadow;
	public GUITexture fadeblack;

	private string levelname;


	void Start () {

		// A pending showWorld name opens the world page instead of the last page.
		if(string.IsNullOrEmpty(showWorld)){
			ShowPage(lastMenupage);
		}else{
			ShowPage("world");
		}

		fadeblack.gameObject.SetActive(false);

	}

	public void ShowPage(string pagename){
		
		foreach(page p in Pages){

			if(p.pageName == pagename){
				p.pageObject.transform.localPosition = topPosition;
				p.pageObject.SetActive(true);
				p.show = true;
				p.hide = false;
				
			}else if(p.show){
				p.pageObject.transform.localPosition = centerPosition;
				p.pageObject.SetActive(true);
				p.hide = true;
				p.show = false;
			}else{
				p.pageObject.SetActive(false);
				p.hide = false;
				p.show = false;
			}

		}

		if(loading){
			loadingPage.SetActive(true);
		}else{
			loadingPage.SetActive(false);
		}


		
		animationProgress = 0;

		//do something special for the different pages
		if(pagename == "world"){

			// Before selecting by name, progress is reloaded; SetWorld(string) then clears
			// showWorld.
			if(string.IsNullOrEmpty(showWorld)){

				levelHierarchy.SetWorld(levelHierarchy.currentWorld);

			}else{
				//make sure the levelhierarchy is in the right state
				levelHierarchy.CheckProgress();
				levelHierarchy.SetWorld(showWorld);

			}

		}
		else if(pagename == "level"){
			levelHierarchy.SetLevel(0);
		}
		
		// "null" is the loading pseudo-page. Level and world pages are remembered as "single".
		if(pagename != "null"){
			if(pagename == "level" || pagename == "world"){
				lastMenupage = "single";
			}else{
				lastMenupage = pagename;
			}
		}


	}
	

	public void StartLevel(string levelName, string feedback){

		levelname = levelName;
		loading = true;

		levelFeedback.text = feedback;
		levelFeedbackShadow.text = feedback;
		

		ShowPage("null");
	}

	void Update () {
		
		// With animationTime 1, a slide takes one second. The frame that snaps to 1 either
		// deactivates hidden pages or starts loading.
		if(animationProgress < 1f){
			animationProgress += Time.deltaTime/animationTime;
		}else if(animationProgress != 1f){
			animationProgress = 1f;

			if(!loading){
				foreach(page p in Pages){
					if(!p.show){
						p.pageObject.SetActive(false);
					}
				}
			}else{
				StartCoroutine(StartLevelLoad());
			}
			
		}
		
		if(!loading){
			foreach(page p in Pages){
				if(p.show){
					p.pageObject.transform.localPosition = Vector3.Lerp(topPosition, centerPosition, animationProgress);
				}
				
				if(p.hide){
					p.pageObject.transform.localPosition = Vector3.Lerp(centerPosition, bottomPosition, animationProgress);
				}
			}

		}else{

			// Second phase: the music fades, the menu moves down and the black overlay fades in.
			if(hideAll){

				menuMusic.audio.volume = Mathf.Lerp(1, 0, animationProgress);
				transform.position = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(0, -1, 0), animationProgress);

				fadeblack.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0.5f, 1f), animationProgress);

			}else{

				foreach(page p in Pages){						
					if(p.hide){
						p.pageObject.transform.localPosition = Vector3.Lerp(centerPosition, bottomPosition, animationProgress);
					}
				}
				
				loadingPage.transform.localPosition = Vector3.Lerp(topPosition, centerPosition, animationProgress);

			}

		}
		
	}

	/// <summary>
	/// The first wait lets the slide finish; resetting progress drives the fade before the scene
	/// loads.
	/// </summary>
	IEnumerator StartLevelLoad(){
		yield return new WaitForSeconds(1f);
		
		hideAll = true;
		fadeblack.gameObject.SetActive(true);

		animationProgress = 0;

		yield return new WaitForSeconds(1f);

		Application.LoadLevel(levelname);
		

	}
	
}
