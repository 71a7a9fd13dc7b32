/*
 * One tile on the unlocks screen. setUnlockItem gives it an icon and id, and setUnlocked swaps its
 * background between a given sprite and the locked sprite saved in Awake. Releasing a pointer on
 * the tile asks the unlocks screen to select its id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiUnlockItem : MonoBehaviour, IPointerUpHandler {

    public Image unlockImage;
    public Image background;

    public GameObject selectedObject;

    private int id;

    private Sprite lockedBackground;

    public UiScrUnlocks unlockScreen;

    private bool isSelect = false;

    private void Awake() {
        // The sprite assigned in the prefab or scene is kept as the locked look for setUnlocked to
        // restore.
        lockedBackground = background.sprite;
    }

    public void selectItem(bool isSelected) {
        isSelect = isSelected;
        selectedObject.SetActive(isSelected);
        if(isSelected) { Singleton<AudioManager>.Instance.PlayUiSound(4); }
    }

    public void setUnlockItem(Unlock u, UiScrUnlocks unlockScr) {
        setIcon(u.icon);
        id = u.id;
        unlockScreen = unlockScr;
    }

    public void setIcon(Sprite sprite) {
        unlockImage.sprite = sprite;
        unlockImage.SetNativeSize();
    }

    public void setUnlocked(bool unlocked, bool equipped, Sprite sprite) {
        if(unlocked) {
            background.sprite = sprite;
        } else {
            background.sprite = lockedBackground;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        // unlockScreen has to be set, through setUnlockItem or the inspector, before a tile is
        // tapped.
        unlockScreen.selectUnlock(id);
    }
}
