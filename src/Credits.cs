/*
 * Plays a credits roll, then a logo, then returns to the main menu. Each entry slides up into
 * place in 0.5 s, holds about 2.75 s, and slides out in 0.5 s; then the three phase counters reset
 * and the next text is loaded. After the last entry, logo mode slides the logo in and holds it for
 * 4 s each. It then darkens an overlay to half alpha over 4 s and loads the main menu once the
 * audio source stops. Each counter is snapped to exactly 1 for one frame before the next phase
 * begins.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using PlayGameServices = GooglePlayGames.PlayGamesPlatform;

public class Credits : MonoBehaviour {
	[System.Serializable]
	public class entry {
		public string text;
	}
	
	private float fadein = 0;
	private float wait = 0;
	private float fadeout = 0;
	private float timer;
	
	public GameObject container;
	public GameObject logocontainer;
	public List<entry> entries = new List<entry>();
	public GUIText containertext;
	
	private int currententry = 0;
	
	private bool logo = false;
	private bool done = false;
	
	public GUITexture fadeTexture;
	
	public AudioSource audio;
	// Use this for initialization
	void Start () {
		// The list must hold at least one entry, since index 0 is read here.
		containertext.text = entries[currententry].text;
		fadeTexture.color = new Color(0,0,0,0);
		
		logocontainer.transform.localPosition = new Vector3(0,-0.5f,0);
	}
	
	public void Update()
	{
		if(!logo) {
			if(fadein < 1f) {
				fadein += Time.deltaTime/0.5f;
				container.transform.localPosition = Vector3.Lerp(
					new Vector3(0,-0.5f,0),
					new Vector3(0,0.5f,0),
					fadein);
			}
			else {
				if(fadein != 1f) {
					fadein = 1f;
				}
				else
				{
					if(wait < 1f) {
						wait += Time.deltaTime/2.75f;
						container.transform.localPosition = Vector3.Lerp(
							new Vector3(0,0.5f,0),
							new Vector3(0,0.5f,0),
							wait);
					}
					else {
						if(wait != 1f) {
							wait = 1f;
						}
						else {
							if(fadeout < 1f) {
								fadeout += Time.deltaTime/0.5f;
								container.transform.localPosition = Vector3.Lerp(
									new Vector3(0,0.5f,0),
									new Vector3(0,1.5f,0),
									fadeout);
							}
							else {
								if(fadeout != 1f) {
									fadeout = 1f;
									
									// The entry index moves on and all three phases restart for
									// the next text.
									currententry++;
									fadein = 0f;
									wait = 0f;
									fadeout = 0f;
									
									if(currententry >= entries.Count) {
										// The index wraps to 0 before the text is read, so it
										// stays in range when switching to the logo.
										currententry = 0;
										logo = true;
										
										// The credits achievement is reported only when sign-in
										// succeeded.
										if(GooglePlay.authenticated)
										{
											Social.ReportProgress("YOUR_CREDITS_ACHIEVEMENT_ID",100 ,(bool success) => {
											});
										}
									}
									
									containertext.text = entries[currententry].text;
									
								}
							}
						}
					}
				}
			}
		}
		else {
			if(!done) {
				if(fadein < 1f) {
					fadein += Time.deltaTime/4f;
					logocontainer.transform.localPosition = Vector3.Lerp(
						new Vector3(0,-0.5f,0),
						new Vector3(0,0.5f,0),
						fadein);
				}
				else {
					if(fadein != 1f) {
						fadein = 1f;
					}
					else
					{
						if(wait < 1f) {
							wait += Time.deltaTime/4f;
							logocontainer.transform.localPosition = Vector3.Lerp(
								new Vector3(0,0.5f,0),
								new Vector3(0,0.5f,0),
								wait);
						}
						else {
							if(wait != 1f) {
								wait = 1f;
							}
							else {
								if(fadeout < 1f) {
									fadeout += Time.deltaTime/4f;
									fadeTexture.color = Color.Lerp(new Color(0,0,0,0),new Color(0,0,0,0.5f),fadeout);
								}
								else {
									if(fadeout != 1f) {
										fadeout = 1f;
										done = true;
									}
								}
							}
						}
					}
				}
			} else {
				// The scene changes only after the music has finished.
				if(!audio.isPlaying) {
					Application.LoadLevel("mainmenu");
				}
			}
			
		}
	}
}
