/*
 * Pulses a sprite's alpha on a sine wave between lowestOpacity and the alpha the sprite had at
 * Start.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class FadeWave : MonoBehaviour {

    public float lowestOpacity;
    float opacityRange;

    float opacity;
    public float fadeSpeed = 5;


    SpriteRenderer spriteRenderer;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        opacityRange = spriteRenderer.color.a - lowestOpacity;
    }

    void Update()
    {
        // (1 + sin) * 0.5 spans 0..1, so with start alpha 1 and lowestOpacity 0.2 the opacity
        // swings 0.2..1.0, one cycle per 2π/fadeSpeed seconds (about 1.26 s at 5).
        opacity = (1 + Mathf.Sin(Time.time * fadeSpeed)) * 0.5f * opacityRange + lowestOpacity;

        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, opacity);
    }
}
