/*
 * On mouse release, starts this level, but only in the overworld and when the pointer isn't over
 * UI.
 */
using UnityEngine;

public class levelStartGate : MonoBehaviour {

    public int level;

    private void OnMouseUp()
    {
        if(Singleton<GamePlayManager>.Instance.isInOverworld() && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            Singleton<GamePlayManager>.Instance.startLevel(level);
        }
    }
}
