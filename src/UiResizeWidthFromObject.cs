/*
 * Keeps this RectTransform's width equal to another's width plus extraWidth, checking every frame
 * and resizing only when the source width changes.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UiResizeWidthFromObject : MonoBehaviour {

	public float extraWidth = 0f;
	
	public RectTransform objectToResizeFrom;
	
	private RectTransform thisTransform;

	private float oldWidth, newWidth;
	
	void Awake () {
		thisTransform = GetComponent<RectTransform>();
	}

	void OnEnable()
	{
		// Uses newWidth from the last Update; before any Update it is 0, so the width is just
		// extraWidth.
		updateWidth();
	}

	// Update is called once per frame
	void Update () {
		newWidth = objectToResizeFrom.rect.width;
		if (newWidth != oldWidth)
		{
			updateWidth();
		}

		oldWidth = newWidth;
	}

	void updateWidth() {
		// Keeps the current height and changes only the width through sizeDelta.
		thisTransform.sizeDelta = new Vector2(newWidth + extraWidth, thisTransform.rect.height);
	}
}
