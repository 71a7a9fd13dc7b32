/*
 * Makes a layout element at least as wide as the UIManager's rect, scaled by multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResizeLayoutElementToScreenWidth : MonoBehaviour
{   
    public LayoutElement layoutElement;
    public float multiplier = 1;
    void OnEnable(){
        // This runs again on each enable, so a reopened panel picks up the current width. Example:
        // 1080 × 0.5 gives a minimum width of 540.
        layoutElement.minWidth = Singleton<UIManager>.Instance.GetComponent<RectTransform>().rect.width * multiplier;
    }
    void Update(){

    }
}
