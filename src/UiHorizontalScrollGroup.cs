/*
 * Lays out active child panels side by side in a strip sized from the UIManager's rect width.
 * moveToFront highlights one panel by making it white, taller and drawn last, while the others
 * turn gray and return to the base height. instantiateAllChildren must run before moveToFront,
 * because it collects the panels and records the base height.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class UiHorizontalScrollGroup : MonoBehaviour {

	public RectTransform[] children = new RectTransform[0];
	public float spacing;
	public float padding;
	public float extendedChildHeight;

	public float childWidthMultiplier = 1;
	private float screenWidth;
	private float childHeight = 500;

	private int movedToFront;
	private float latestMoveTimer;

	void Awake(){
	}
	// Use this for initialization
	void Start () {
	}

	public void instantiateAllChildren(){
		List<RectTransform> newChildren = new List<RectTransform>();
		foreach(Transform child in transform){
			// Only children active in the hierarchy at call time are collected.
			if(child.gameObject.activeInHierarchy){
				newChildren.Add (child.GetComponent<RectTransform>());
			}
		}
		children = newChildren.ToArray();

		// setUp multiplies childWidthMultiplier, so each call compounds it; this guard calls it
		// only while the width is still unknown.
		if (screenWidth < 1)
			setUp ();
		if (childWidthMultiplier < 1) {
			// Padding centers one panel: with width 1000 and a multiplier of 0.8, each panel is
			// 800 wide with 100 on each side.
			padding = screenWidth * ((1 - childWidthMultiplier) / 2);
			for (int i =0; i < children.Length; i++) {
				children[i].sizeDelta = new Vector2(screenWidth * childWidthMultiplier, children[i].sizeDelta.y);
				// Moving each panel to index 0 in turn reverses their sibling order.
				children[i].transform.SetSiblingIndex(0);
			}
		}
		// With no active children this index throws; a single child keeps its position and the
		// strip keeps its size.
		childHeight = children [0].sizeDelta.y;
		if(children.Length > 1){
			positionChildren ();
		}
	}

	public void setUp(){
		screenWidth = Singleton<UIManager>.Instance.GetComponent<RectTransform> ().rect.width;

		// An aspect below 0.55 widens panels by 10%, and one above 0.73 narrows them by 20%. For
		// example, 1080 by 2340 gives about 0.46, so the multiplier grows by 10%.
		if (screenWidth / Singleton<UIManager>.Instance.GetComponent<RectTransform> ().rect.height < 0.55f)
			childWidthMultiplier *= 1.1f;
		else if (screenWidth / Singleton<UIManager>.Instance.GetComponent<RectTransform> ().rect.height > 0.73f)
			childWidthMultiplier *= 0.8f;
	}

	private void positionChildren(){
		// Strip width is n panels plus n-1 gaps plus padding on both sides. Three 800-wide panels
		// with spacing 20 and padding 100 give 2640.
		GetComponent<RectTransform> ().sizeDelta = new Vector2 (screenWidth * children.Length * childWidthMultiplier + spacing * (children.Length - 1) + padding * 2, GetComponent<RectTransform> ().rect.height);
		for (int i =0; i < children.Length; i++) {
			children[i].anchoredPosition = new Vector2(padding + spacing * i + (screenWidth * childWidthMultiplier) * i, 0);
		}

	}

	public void moveToFront(int index){
		float newHeight = 0;
		Color newColor = Color.white;
		for (int i = 0; i < children.Length; i++) {
			if (i != index) {
				newColor = Color.gray;
				newHeight = childHeight;
			}
			else {
				// Making the chosen panel the last sibling draws it above its neighbours.
				children[index].transform.SetSiblingIndex(children.Length-1);
				newColor = Color.white;
				newHeight = extendedChildHeight;
			}
			children[i].GetComponent<Image>().color = newColor;
			// Killing first stops overlapping height tweens when the index changes quickly.
			children[i].DOKill();
			children[i].DOSizeDelta(new Vector2(children[i].sizeDelta.x, newHeight), 0.2f);
		}
	}

}
