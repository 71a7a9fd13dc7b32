/*
 * Fades a set of background images for the panels. Awake records each image's starting alpha;
 * FadeIn tweens each image back to that alpha, and FadeOut tweens all of them to zero and
 * deactivates the background parent after fadeOutTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiPanelParent : MonoBehaviour {

	public Transform fadingBackgroundParent;

	private List<Image> fadingBackgrounds = new List<Image>();
	/// <summary>
	/// Parallel to fadingBackgrounds by index; FadeIn pairs each image with its own entry.
	/// </summary>
	private List<float> fadingBackgroundsStartValues = new List<float>();

	// Use this for initialization
	void Awake () {
		// Includes any Image on the parent itself; inactive children are skipped by default.
		foreach (var img in fadingBackgroundParent.GetComponentsInChildren<Image>()) {
			fadingBackgrounds.Add(img);	
			fadingBackgroundsStartValues.Add(img.color.a);
		}
		
	}

	public float fadeOutTime = 0.3f;
	public float fadeInTime = 0.65f;

	public void FadeIn() {
		// Cancels a pending disableAfter, so a FadeIn shortly after FadeOut is not hidden when the
		// old timer fires.
		StopAllCoroutines();
		fadingBackgroundParent.gameObject.SetActive(true);
		int i = 0;
		foreach (var fader in fadingBackgrounds) {
			var color = fader.color;
			fader.gameObject.SetActive(true);
			// Keeps the current RGB and restores only the recorded alpha.
			fader.DOColor(new Color(color.r, color.g, color.b, fadingBackgroundsStartValues[i]), fadeInTime);
			i++;
		}
		
	}
	
	public void FadeOut() {

		foreach (var fader in fadingBackgrounds) {
 			var color = fader.color;
            fader.gameObject.SetActive(true);
            fader.DOColor(new Color(color.r, color.g, color.b, 0), fadeOutTime);
        }
       
		// Earlier timers are not stopped here, so repeated FadeOut calls each deactivate the
		// parent when they finish.
		StartCoroutine(disableAfter(fadeOutTime));
	}

	IEnumerator disableAfter(float time) {
		yield return new WaitForSeconds(time);
		fadingBackgroundParent.gameObject.SetActive(false);

	}
}
