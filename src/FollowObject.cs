/*
 * Copies the target's world position each frame, not its rotation.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
	
	public Transform target;
	
	void Update () {
		transform.position = target.position;
	}
}
