/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public class KeepMe : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
