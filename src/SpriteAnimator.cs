using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] sprites;
    private SpriteRenderer image;

    private Coroutine loop;

    public float animationSpeed = 0.1f;
    public void OnEnable()
    {
        image = GetComponent<SpriteRenderer>();
        loop = StartCoroutine(nukeMethod());
    }
    public IEnumerator nukeMethod()
    {
        for (int i = 0; i < sprites.Length; ++i)
        {
            image.sprite = sprites[i];
            yield return new WaitForSeconds(animationSpeed);
            if (i == sprites.Length - 1) i = -1;
        }
    }
    void OnDisable()
    {

        if (loop != null)
        {
            StopCoroutine(loop);
        }
    }
}
