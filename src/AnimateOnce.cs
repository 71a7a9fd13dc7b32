/*
 * Steps a SpriteRenderer through sprites once, at most one frame per Update, and then deactivates
 * the object. OnEnable resets the sequence, so enabling the object again replays it.
 */
using UnityEngine;
[RequireComponent(typeof(SpriteRenderer))]
public class AnimateOnce : MonoBehaviour
{   
    SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    int i = 0;
    public float frameDuration = 0.1f;
    float t = 0;
    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    private void OnEnable() {
        spriteRenderer.sprite = sprites[0];
        i = 0;
        // Starting t at one full frame makes the first Update advance at once instead of waiting
        // frameDuration.
        t = frameDuration;
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if(i < sprites.Length &&  t >= frameDuration){
            spriteRenderer.sprite = sprites[i];
            i++;
            // Subtracting rather than zeroing keeps the leftover time, so frames do not drift
            // late.
            t-= frameDuration;
            Debug.Log("Frame " + i + "Completed, elapsed time now = " + t);
        }else if(i >= sprites.Length && t >= frameDuration){
            gameObject.SetActive(false);
        }
    }
}
