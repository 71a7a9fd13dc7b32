/*
 * Places this RectTransform above or below by the parent rect's height plus spacing, one frame
 * after each enable, and reads the parent's sizeDelta at that moment.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

[RequireComponent (typeof(RectTransform))]
public class UiFitToContentVertical : MonoBehaviour {

	public float spacing;
	public RectTransform parent;
	[Range(-1f, 1f)]
	public int positionModifier = -1;

	void OnEnable(){
		StartCoroutine (PositionAfterOneFrame ());
	}

	IEnumerator PositionAfterOneFrame(){
		yield return 0;
		setPosition ();
	}

	private void setPosition(){
		// With positionModifier -1, a parent 200 high and spacing 10, y becomes -210. The int
		// slider allows -1, 0 and 1, and 0 puts the rect at y zero.
		GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, (parent.sizeDelta.y + spacing) * positionModifier);
	}
}
