/*
 * Switches an Image between filledColor and the color it had in Awake, which serves as the empty
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FillDot : MonoBehaviour {
	private Image symbol;
	public Color filledColor = Color.white;
	Color emptyColor = Color.gray;

	void Awake () {
        symbol = GetComponent<Image>();
        emptyColor = symbol.color;
	}

	public void setFilled(bool fill){
		if (fill) {
			symbol.color = filledColor;
		} else {
			symbol.color = emptyColor;
		}
	}	
}
