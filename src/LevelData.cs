/*
 * Holds the cells of a level. Each cube creates its own tile under a parent. Use and OverUse start
 * a colour fade by setting CubeSpecs fields, and Use also spawns a half-transparent copy of a
 * trigger object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : MonoBehaviour {

	public int levelId;
	public string levelName;
	public List<cube> cubes = new List<cube>();

	[System.Serializable]
	public class cube{

		public GameObject cubeObject;
		public CubeSpecs cubeSpecs;
		public Vector2 location = new Vector2(0, 0);
		public bool used;
		public bool overused;

		/// <summary>
		/// Grid y maps to world z, and the tile sits at y -1 with a fresh CubeSpecs attached.
		/// </summary>
		public cube(Vector2 position, GameObject obj, Transform parent){
			
			cubeObject = Instantiate(obj, new Vector3(position.x, -1, position.y), Quaternion.identity) as GameObject;
			cubeObject.name = "cube:" + position;
			cubeObject.transform.parent = parent;
			cubeObject.isStatic = true;
			cubeSpecs = cubeObject.AddComponent<CubeSpecs>();

			location = position;

		}

		public void Use(Color color, GameObject trigger){
			used = true;


			//animate cube to been used
			cubeSpecs.startColor = cubeObject.renderer.material.color;

			// The three-argument Color has alpha 1, so the tile fades to an opaque colour.
			cubeSpecs.targetColor = new Color(color.r, color.g, color.b);
			cubeSpecs.colorProgress = 0f;


			//spawn transparent cube 
			cubeSpecs.triggerObject = Instantiate(trigger, cubeObject.transform.position, cubeObject.transform.rotation) as GameObject;
			cubeSpecs.triggerObject.renderer.material.color = new Color(color.r, color.g, color.b, 0.5f);


		}


		public void OverUse(){
			overused = true;

			cubeSpecs.startColor = cubeObject.renderer.material.color;
			cubeSpecs.targetColor = new Color(0.2f, 0.2f, 0.2f);
			cubeSpecs.colorProgress = 0f;

			// Overusing any cell sets a static flag on Tutorial.
			Tutorial.onBlack = true;
		}


	}



}
