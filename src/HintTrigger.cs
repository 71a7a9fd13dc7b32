/*
 * Shows the in-game hint window the first time a Player-tagged collider enters or stays in this
 * trigger, and shows it again only after the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintTrigger : MonoBehaviour {
    private bool hasShownThis = false;

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !hasShownThis)
            onPlayerEntry();
    }
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && !hasShownThis)
            onPlayerEntry();
    }

    void OnEnable()
    {
        //reset
        hasShownThis = false;
    }

    void onPlayerEntry()
    {
        hasShownThis = true;
        Singleton<UIManager>.Instance.scrInGame.EnableHintWindow();
    }
}
