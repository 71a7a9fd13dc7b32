/*
 * Cycles an Image through sprites in order, one every animationSpeed seconds. It starts on each
 * enable and stops on disable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class UiImageSpriteAnimator : MonoBehaviour {
	public Sprite[] sprites;
	public float animationSpeed = 0.1f;
	private Image image;

	private Coroutine loop;


	public void OnEnable(){
		image = GetComponent<Image>();
		loop = StartCoroutine(loopSprites());
	}

	public IEnumerator loopSprites(){
		for(int i = 0; i < sprites.Length; i++){
			image.sprite = sprites[i];
			yield return new WaitForSeconds(animationSpeed);
			// Setting i to -1 wraps it to 0 after the loop increment, so the coroutine never ends
			// by itself; an empty array ends it at once.
			if(i == sprites.Length - 1)
				i = -1;
		}
	}

	void OnDisable(){
		if(loop != null)
			StopCoroutine(loop);
	}

}
