/*
 * Shows one heart as full at 1, half at exactly 0.5 and empty otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiIngameHeart : MonoBehaviour {

	public Sprite full;
	public Sprite half;
	public Sprite empty;

	public Image heartImg;

	void Start () {
	
	}

	public void setHeart(float i){
		// These are exact comparisons, so values such as 0.75 or 2 show an empty heart.
		if(i == 1){
			heartImg.sprite = full;
		}

		else if(i == 0.5){
			heartImg.sprite = half;
		}
		else {
			heartImg.sprite = empty;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
