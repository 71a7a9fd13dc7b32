/*
 * Moves the RectTransform's anchored position back and forth along a diagonal line, with both axes
 * on the same sine.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UiPositionWave : MonoBehaviour {

	private RectTransform rect;

	public float xMultiplier = 0.5f, yMultiplier = 0.5f, strength = 2f;

	void Awake () {
		rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		// Adding 1 keeps the sine in 0..2, so with defaults x and y each run 0..1. Strength sets
		// the speed in radians per second.
		rect.anchoredPosition = new Vector2(
			(Mathf.Sin(Time.time * strength) + 1) * xMultiplier,
			(Mathf.Sin(Time.time * strength) + 1) * yMultiplier
			);
	}
}
