using UnityEngine;

public class Music : MonoBehaviour
{
	/// <summary>
	/// Keeps one music object alive across scene loads, and removes it whenever scene index 0 or 1
	/// loads.
	/// </summary>
	private static Music _instance = null;
	public static Music Instance { 
		get { return _instance; } 
	}
	
    void Awake() {
		
		if (Application.loadedLevel == 0 || Application.loadedLevel == 1) {
			
			if (_instance != null) {
				Destroy(_instance.gameObject);
			}
			
			Destroy(gameObject);
		}
		else {
			// A later copy removes itself, so the first one survives.
			if (_instance != null && _instance != this) {
				Destroy(gameObject);
				return;
			}
			_instance = this;
			
      		DontDestroyOnLoad(gameObject);
		}

    }
}
