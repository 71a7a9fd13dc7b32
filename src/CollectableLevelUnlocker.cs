/*
 * A story pickup identified by ID. When enabled it deactivates itself if MainManager reports it
 * already taken. When the player touches it, it records progress, shows effects and pauses. It
 * then opens the story screen with the entry text of the current level's StoryPart matching the
 * ID, and plays sound 7. A coroutine hides the pickup sprite after 0.25 s and deactivates the
 * object 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CollectableLevelUnlocker : MonoBehaviour {

    public int ID;
    public GameObject effects;
    public GameObject pickupSprite;
    public GameObject enviroEffect;

    void OnEnable () 
    {
        // SetActive(false) does not return, so the visual reset below still runs on the
        // now-inactive object. It is left ready if enabled again.
        if (Singleton<MainManager>.Instance != null && Singleton<SpawnManager>.Instance.currentLevel!=null && Singleton<MainManager>.Instance.isCollectableUnlockTaken(ID))
        {
            gameObject.SetActive(false);
        }
        GetComponent<SpriteRenderer>().enabled = true;
        pickupSprite.SetActive(true);
        effects.SetActive(false);
        if (enviroEffect != null)
        {
            enviroEffect.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            GetComponent<SpriteRenderer>().enabled = false;
            Singleton<MainManager>.Instance.SubmitLevelProgress(ID);
            effects.SetActive(true);
            StartCoroutine(disableItemCountdown());

            // The in-game screen is notified only if it is currently showing.
            if (Singleton<UIManager>.Instance.scrInGame.isActiveAndEnabled)
            {
                Singleton<UIManager>.Instance.scrInGame.collectedPickup();
            }
            Singleton<PauseManager>.Instance.Pause();
            Singleton<UIManager>.Instance.scrStory.gameObject.SetActive(true);
            // The story screen gets 1 + ID as its index. The text comes from the first StoryPart
            // whose spawnablePieceForStory equals this ID.
            Singleton<UIManager>.Instance.scrStory.Initialize(1+ID, Singleton<SpawnManager>.Instance.currentLevel.StoryParts.Where(x => x.spawnablePieceForStory == ID).FirstOrDefault().entryText,false);
            Singleton<AudioManager>.Instance.PlaySound(7);
        }
    }

    IEnumerator disableItemCountdown()
    {
        yield return new WaitForSeconds(0.25f);
        pickupSprite.SetActive(false);
        if (enviroEffect != null)
        {
            enviroEffect.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
