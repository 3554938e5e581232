/*
 * Activates the Play Games platform once per process, guarded by the static activated flag.
 * Authenticate shows a connecting page, then the menu or offline page depending on the sign-in
 * result, which it keeps in the static authenticated flag.
 */
using UnityEngine;
using GooglePlayGames;
using PlayGameServices = GooglePlayGames.PlayGamesPlatform;

public class GooglePlay : MonoBehaviour 
{
	
	public MenuHandler menuHandler;
	public static bool authenticated = false;
	
	public static bool activated = false;
	
	void Start()
	{
		if (!activated) {
			PlayGamesPlatform.Activate ();
			activated = true;
		}
	}
	
	public void Authenticate()
	{
		menuHandler.ShowPage("connecting");
		Social.localUser.Authenticate((bool success) => {
			// Other scripts read this flag before reporting achievements.
			authenticated = success;
			if(authenticated)
			{
				menuHandler.ShowPage("menu");
				Debug.Log("Google Play Service connection: success");
			}
			else
			{
				menuHandler.ShowPage("offline");
				Debug.Log("Google Play Service connection: failure");
			}
		});
	}
}
