using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]

public class FadeWave : MonoBehaviour {

    public float lowestOpacity;
    float highestOpacity;

    float opacity;
    public float fadeSpeed = 5;


    SpriteRenderer img;
    void Start()
    {
        img = GetComponent<SpriteRenderer>();
        highestOpacity = img.color.a - lowestOpacity;
    }

    void Update()
    {
        opacity = (1 + Mathf.Sin(Time.time * fadeSpeed)) * 0.5f * highestOpacity + lowestOpacity;

        img.color = new Color(img.color.r, img.color.g, img.color.b, opacity);
    }
}
