/*
 * Sets a hint's text and symbol sprite, then resizes the image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiHint : MonoBehaviour {

	public Text hint;
	public Image hintSymbol;


	void setValues(string hintString, Sprite img){
		hint.text = hintString;
		hintSymbol.sprite = img;
		hintSymbol.SetNativeSize ();
	}
}
