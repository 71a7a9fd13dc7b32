/*
 * One-shot switch: the first Player-tagged collider to enter flips every linked ToggleObject,
 * swaps to the down sprite, shows the optional effects and plays sound 12. OnEnable re-arms it
 * with the up sprite and the effects hidden.
 */
using UnityEngine;

using UnityEngine.UI;

public class Lever : MonoBehaviour
{
    public ToggleObject[] toggles;
    public GameObject effects;

    [Header("Sprites")]
    public SpriteRenderer sprite;
    public Sprite leverUp;
    public Sprite leverDown;

    private bool hasBeenTriggered;

    void OnEnable()
    {
        sprite.sprite = leverUp;
        hasBeenTriggered = false;
        if(effects != null)
            effects.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {      
            //toggle moving walls and goodies
            use();
        }
    }

    void use()
    {
        // Later entries do nothing until OnEnable clears the flag.
        if (hasBeenTriggered)
        {
            return;
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].ToggleWithLever();
        }
        sprite.sprite = leverDown;
        hasBeenTriggered = true;
        if (effects != null)
            effects.SetActive(true);
        Singleton<AudioManager>.Instance.PlaySound(12);
    }
}
