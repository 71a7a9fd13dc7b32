/*
 * Fills in a reward's icon, optional background and glow tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRewardPanelItem : MonoBehaviour
{
	public Image icon, bg, glow;

	public void setRewardItem(Sprite iconS, Sprite bgS, Color glowColor)
	{
		
		// The background is optional; without it only the icon and glow are set.
		if (bg != null) {
			bg.sprite = bgS;
			bg.SetNativeSize();
		}
		
		setRewardItem(iconS, glowColor);

	}
	
	public void setRewardItem(Sprite iconS, Color glowColor)
	{
		icon.sprite = iconS;
		icon.SetNativeSize();
		// Takes the RGB of glowColor but keeps the glow's own alpha.
		glow.color = new Color(glowColor.r, glowColor.g, glowColor.b, glow.color.a);
	}
}
