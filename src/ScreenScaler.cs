/*
 * Widens this RectTransform to fit screenAmount screen-wide pages in a horizontal layout group,
 * keeping the current height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenScaler : MonoBehaviour
{
    public HorizontalLayoutGroup HG;
    public int screenAmount = 1;
    public float multiplier = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Width is the UI width × screenAmount × multiplier, plus the spacing between pages, plus
        // twice the left padding per page. Example: 1080 wide with 3 pages, multiplier 1, spacing
        // 20 and padding 10 gives 3240 + 40 + 60 = 3340.
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(Singleton<UIManager>.Instance.GetComponent<RectTransform>().rect.width  *  screenAmount * multiplier + HG.spacing * (screenAmount -1)  +HG.padding.left * screenAmount * 2,this.GetComponent<RectTransform>().rect.height); 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
