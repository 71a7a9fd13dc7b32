/*
 * Sets this RectTransform's height to the sum of the heights of the Texts found under it, each
 * time it is enabled. Those Texts are collected once in Awake, so any added later are not counted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTextResizeHeight : MonoBehaviour {

    List<Text> texts = new List<Text>();

    private void Awake() {
        texts.AddRange(GetComponentsInChildren<Text>());
    }

    void OnEnable () {
        float height = 0;

        foreach(Text t in texts) {
            height += t.GetComponent<RectTransform>().sizeDelta.y;
        }

        RectTransform rect = GetComponent<RectTransform>();

        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
