/*
 * Shows a countdown overlay for each active powerup. Awake gathers the five overlays, each enable
 * hides them all, and setPowerupValue picks the overlay for a type, starts its countdown and moves
 * it to the front of the column.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPowerupColumn : MonoBehaviour {
	
	private UiPowerupOverlay[] powerups;

	public UiPowerupOverlay powerupAttack, powerupOrb, powerupScore, powerupShield, powerupLightning;

	void Awake()
	{
		// Built in Awake because Reset, which runs on every enable, iterates this array.
		powerups = new[] {powerupAttack, powerupOrb, powerupScore, powerupShield, powerupLightning};
	}

	void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		for (var i = 0; i < powerups.Length; i++)
		{
			powerups[i].gameObject.SetActive(false);
		}
	}

	public void setPowerupValue(Powerup.powerUpType type, int duration)
	{
		Debug.Log("Setting powerup-UI for " + type + " to: " + duration + "s.");
		// A type with no case here leaves every overlay unchanged.
		switch (type)
		{
			case Powerup.powerUpType.invincible:
				setPowerupOverlayItem(powerupShield, duration);
				break;
			case Powerup.powerUpType.doubleCoins:
				setPowerupOverlayItem(powerupOrb, duration);
				break;
			case Powerup.powerUpType.doubleScore:
				setPowerupOverlayItem(powerupScore, duration);
				break;
			case Powerup.powerUpType.autoAttack:
				setPowerupOverlayItem(powerupAttack, duration);
				break;
			case Powerup.powerUpType.electrifying:
				setPowerupOverlayItem(powerupLightning, duration);
				break;
		}
	}

	private void setPowerupOverlayItem(UiPowerupOverlay overlay, int duration)
	{
		overlay.gameObject.SetActive(true);
		overlay.setText(duration);
		// Moving it to the first sibling places the most recently set powerup first in the column.
		overlay.transform.SetAsFirstSibling();
	}
}
