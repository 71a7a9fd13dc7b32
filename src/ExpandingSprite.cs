/*
 * Grows an object from zero scale every time it is enabled, adding expandSpeed per second to x and
 * y while both stay below expandSize.
 */
using UnityEngine;

public class expandingSprite : MonoBehaviour {

	#region fields
	public float expandSpeed;
	public float expandSize = 20;

	#endregion
	void Start () {
	
	}
	
	void OnEnable()
	{
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Growth stops as soon as either axis reaches expandSize, and the last frame may overshoot
		// it.
		if(transform.localScale.x < expandSize)
		{
			if(transform.localScale.y < expandSize)
			{
				transform.localScale += new Vector3(expandSpeed,expandSpeed,0) * Time.deltaTime;
			}
		}
	}
}
