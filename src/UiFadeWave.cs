/*
 * Pulses an Image's alpha every frame along a sine wave, between lowestOpacity and the alpha it
 * had at Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UiFadeWave : MonoBehaviour {
	
	public float fadeSpeed = 5f;
	public float lowestOpacity;
	private float opacityRange;
	private float opacity;

	private Image img;
	// Use this for initialization
	void Start () {
		img = GetComponent<Image>();
		opacityRange = img.color.a - lowestOpacity;
	}
	
	// Update is called once per frame
	void Update () {
		// (1 + sin) / 2 maps the wave to 0..1. With a starting alpha of 1 and a lowest of 0.2, the
		// range is 0.8 and opacity swings from 0.2 to 1.
		opacity = (1 + Mathf.Sin(Time.time * fadeSpeed)) * 0.5f * opacityRange + lowestOpacity;
		img.color = new Color(img.color.r, img.color.g, img.color.b, opacity);
	}
}
