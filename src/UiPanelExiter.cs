/*
 * Collects the UiFadeIn and delayedEntry children once in Start and drives them together as a
 * unit. Exit turns off their raycast targets so the fading elements stop catching clicks, exits
 * each one, and deactivates this object after exitCountdownValue. ForceEnable cancels that pending
 * deactivation and enables everything again, while OnEnable restores the raycast targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Used to transition between one panel and another (most likely in menu)
public class UiPanelExiter : MonoBehaviour {

	/// <summary>
	/// Filled only once in Start, so children added later are not included.
	/// </summary>
	private List<UiFadeIn> fadeObjects = new List<UiFadeIn>();

	private List<delayedEntry> buttonObjects = new List<delayedEntry>();

	public float exitCountdownValue = 0.5f;

	private System.Collections.IEnumerator coroutine;

	// Use this for initialization
	void Start () {
		fadeObjects.AddRange(GetComponentsInChildren<UiFadeIn>());
		buttonObjects.AddRange(GetComponentsInChildren<delayedEntry>());
	}
	
	#region Activable
	
	/// <summary>
	/// On first activation OnEnable runs before Start, while both lists are still empty, so this
	/// restores nothing that time.
	/// </summary>
	void OnEnable()
	{
		if (fadeObjects.Count > 0)
		{
			foreach (UiFadeIn fader in fadeObjects)
			{
				// UiFadeIn children are expected to have an Image; only the delayedEntry loop
				// checks for a missing one.
				fader.GetComponent<Image>().raycastTarget = true;
			}
		}
		if (buttonObjects.Count > 0)
		{
			foreach (delayedEntry button in buttonObjects)
			{
				if (button.GetComponent<Image>() != null) {
					button.GetComponent<Image>().raycastTarget = true;
				}
			}
		}
	}
		
	public void Exit() {
		
		if (fadeObjects.Count > 0) {
			foreach (UiFadeIn fader in fadeObjects) {
				fader.GetComponent<Image>().raycastTarget = false;
				fader.Exit();
			}
		}
		if (buttonObjects.Count > 0) {
			foreach (delayedEntry button in buttonObjects)
			{
				if (button.GetComponent<Image>() != null) {
					button.GetComponent<Image>().raycastTarget = false;
				}
				button.Exit();
			}
		}
		// Kept so ForceEnable can tell that an exit countdown was started. It is never reset to
		// null, so after the first Exit every ForceEnable stops all coroutines.
		coroutine = exitCountdown(exitCountdownValue);
		StartCoroutine(coroutine);
	}

	public void ForceEnable() {
		Debug.Log("Forcing enable of " + gameObject.name);
		if (coroutine != null) {
			StopAllCoroutines();
		}
		if (fadeObjects.Count > 0)
		{
			foreach (UiFadeIn fader in fadeObjects)
			{
				fader.Enable();
				fader.GetComponent<Image>().raycastTarget = true;
			}
		}
		if (buttonObjects.Count > 0)
		{
			foreach (delayedEntry button in buttonObjects)
			{
				button.Enable();
				if (button.GetComponent<Image>() != null) {
					button.GetComponent<Image>().raycastTarget = true;
				}
			}
		}
	}
	
	IEnumerator exitCountdown(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}
		
	#endregion
		
		
}
