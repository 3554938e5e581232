/*
 * Keeps a list of spawned cubes, each keyed by a 2D grid position, and recolours a cube when a
 * trigger reaches its cell. Trigger finds the first cube at a location and calls Use only if the
 * new time is later than the cube's stored time and the cube is not a start cube. Use picks the
 * colour, sets the CubeSpecs fade fields and spawns a see-through trigger object. Exists runs the
 * same linear search.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SmartLocalization;

public class Level : MonoBehaviour {
	
	[Serializable]
	public class cube {
		
		public GameObject cubeObject;
		public CubeSpecs cubeSpecs;
		public Vector2 location = new Vector2(0,0);
		public bool usedred;
		public bool usedblue;
		public float triggertime;
		
		public cube (Vector2 position, GameObject obj, Transform parent) {
			// Grid x maps to world x and grid y to world z, and every cube is placed at height -1.
			cubeObject = UnityEngine.Object.Instantiate(obj, new Vector3(position.x, -1, position.y), Quaternion.identity) as GameObject;
			cubeObject.name = "cube:" + position.ToString();
			cubeObject.transform.parent = parent;
			cubeObject.isStatic = true;
			cubeSpecs = cubeObject.AddComponent<CubeSpecs>();
			location = position;
		}
		
		public void Use(bool red, bool blue, GameObject trigger, float time) {
			
			triggertime = time;
			
			Color triggerColor = new Color(0.5f, 0.5f, 0.5f);
			
			if (blue) {
				triggerColor = new Color(0.16f, 0.43f, 0.70f);
			}
			
			// Red is checked after blue, so red wins when both flags are set; with neither flag
			// the cube stays grey.
			if (red) {
				triggerColor = new Color(0.7f, 0.16f, 0.16f);
			}
			
			cubeSpecs.targetColor = new Color(triggerColor.r, triggerColor.g, triggerColor.b); //Sets the end color to the triggers color
			
			usedred = red;
			usedblue = blue;
			
			cubeSpecs.startColor = cubeObject.renderer.material.color; //Fades the cube from its current color to the targetColor
			// Resetting colorProgress to 0 restarts the fade from the cube's current material
			// colour.
			cubeSpecs.colorProgress = 0;
			cubeSpecs.triggerObject = UnityEngine.Object.Instantiate(trigger, cubeObject.transform.position, cubeObject.transform.rotation) as GameObject;
			cubeSpecs.triggerObject.renderer.material.color = new Color(triggerColor.r, triggerColor.g, triggerColor.b, 0.5f);
			
		}
	}
	
	public GameObject triggerCube;
	
	public List<cube> cubes = new List<cube>();

	public void Trigger(bool red, bool blue, Vector2 location, float time) {
		
		foreach(cube obj in cubes) {
			
			if (location == obj.location) {
				// The stored time starts at 0, so a first trigger at time 0 is ignored, and an
				// equal or older time never recolours the cube.
				if (obj.triggertime < time) {
					if (!obj.cubeSpecs.startCube) {
						obj.Use(red, blue, triggerCube, time);
					}
				}
				// The loop stops at the first cube with a matching location, even when that cube
				// is blocked.
				break;
			}
		}
	}
	
	public bool Exists(Vector2 location) {
	
		bool b = false;
		
		foreach(cube obj in cubes) {
			
			if (location == obj.location) {
				b = true;
				break;
			}
		}
		
		return (b);
	}
}
