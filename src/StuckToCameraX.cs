/*
 * Keeps this object at the main camera's x position.
 */
using UnityEngine;

public class StuckToCameraX : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// This only happens while the camera is above y -5.
		if(Camera.main.transform.position.y > -5)
			transform.position = new Vector2(Camera.main.transform.position.x, transform.position.y);
	}
}
