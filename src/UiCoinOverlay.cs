/*
 * Forwards refresh and exit calls to the assigned coin text and delayedEntry components and keeps
 * no state of its own.
 */
using UnityEngine;

public class UiCoinOverlay : MonoBehaviour {


	public delayedEntry delayedEntryScript;
	public UiSetTextToCurrency coinText;

	public void refresh(){
		coinText.refreshCurrentCoins ();
	}

	public void ExitAndDisable(){
		delayedEntryScript.ExitAndDisable ();
	}

}
