/*
 * Cycles the SpriteRenderer through the sprites array in a coroutine, started on enable and
 * stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] sprites;
    private SpriteRenderer spriteRenderer;

    private Coroutine loop;

    /// <summary>
    /// Seconds each sprite stays shown before the next one.
    /// </summary>
    public float animationSpeed = 0.1f;
    public void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        loop = StartCoroutine(loopSprites());
    }
    public IEnumerator loopSprites()
    {
        // With an empty array the body never runs and the coroutine simply ends.
        for (int i = 0; i < sprites.Length; ++i)
        {
            spriteRenderer.sprite = sprites[i];
            yield return new WaitForSeconds(animationSpeed);
            // Setting i to -1 lets ++i return it to 0, so with three sprites index 2 wraps to 0
            // and the animation loops forever.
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
