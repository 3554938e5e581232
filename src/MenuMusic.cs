/*
 * Destroys the scene object named "Music" as soon as this component wakes.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {
	
	void Awake () {
		Destroy(GameObject.Find("Music"));
	}
}
