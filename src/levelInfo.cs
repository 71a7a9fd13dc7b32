/*
 * On mouse release, shows this level's info, but only in the overworld and when the pointer isn't
 * over UI.
 */
using UnityEngine;

public class levelInfo : MonoBehaviour {

    public int level;

    private void OnMouseUp()
    {
        if (Singleton<GamePlayManager>.Instance.isInOverworld() && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            Singleton<UIManager>.Instance.displayLevelInfo(level);
        }
    }
}
