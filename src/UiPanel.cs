/*
 * Slides a panel in from inFromSpot to its Awake-time position and out toward outFromSpot, fading
 * the parent's backgrounds alongside. Enabling the object calls Enter, which marks the panel ready
 * after activationTime plus 0.03 s; only while ready does Update apply the float wobble. Exit
 * cancels pending countdowns, exits the listed entries, fades out, moves off and deactivates the
 * object after exitTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiPanel : MonoBehaviour {

	public enum exitDirection {
		right,
		left,
		up,
		down
	}

	public Text Title, Info;

	public delayedEntry[] exitableObjects;

	public UiFadeOutEverything fadeOutOnExitScript;

	public float exitTime = 0.2f, activationTime = 0.4f;

	private RectTransform rect;

	/// <summary>
	/// Captured from localPosition in Awake, overwriting any inspector value. Enter returns to its
	/// y and the float wobbles around it.
	/// </summary>
	public Vector3 startPos;

	public Vector2 inFromSpot = new Vector2(0, 1300), outFromSpot = new Vector2(0, -1300);

	public float floatStrength = 2;

	/// <summary>
	/// Looked up in the parents in Awake; Enter, Exit, OnDisable and disableParent all call through
	/// it.
	/// </summary>
	private UiPanelParent panelParent;

	private Vector2 floatPosition;
	private float originalY;

	public bool canFloat;

	/// <summary>
	/// True only from the end of the enter countdown until the next Enter or Exit; it gates
	/// floating and the fade in OnDisable.
	/// </summary>
	private bool isReady;

	public void disableParent () {
		panelParent.gameObject.SetActive(false);
	}
	
	private void Awake() {

		panelParent = transform.GetComponentInParent<UiPanelParent>();

		rect = gameObject.GetComponent<RectTransform>();

		startPos = rect.localPosition;
	}

	void OnEnable()
	{
		Enter();
	}

	// Update is called once per frame
	void Update () {
		if (isReady) {
			if (canFloat) {
				// Offsets of ±floatStrength at 5 rad/s, with y phase-shifted by 1.5 rad, trace a
				// near-circle. With strength 2, x stays within startPos.x ± 2.
				floatPosition = new Vector2(startPos.x, startPos.y) + new Vector2(
					         (Mathf.Sin(Time.time * 5.0f) * floatStrength),
					         (Mathf.Sin((Time.time * 5.0f) + 1.5f) * floatStrength)
				         );
				transform.localPosition = floatPosition;
			}
		}
	}

	public void Initialize(string t, string i) {
		if (Title != null) {
			Title.text = t;
		}
		if (Info != null) {
			Info.text = i;
		}
	}

	public void Enter() {
		isReady = false;
		panelParent.FadeIn();
		// Snaps to inFromSpot and then tweens only y, so x stays at inFromSpot.x until floating
		// starts.
		transform.localPosition = inFromSpot;
		transform.DOLocalMoveY(startPos.y, activationTime);
		StartCoroutine(enterCountdown(activationTime));

	}

	public void Exit()
	{
		// Stops a pending enterCountdown so it cannot set isReady back to true in the middle of
		// the exit.
		StopAllCoroutines();
		isReady = false;
		panelParent.FadeOut();
		if (exitableObjects.Length > 0) {
			foreach (var button in exitableObjects) {
				button.Exit();
			}
		}

		if (fadeOutOnExitScript != null) {
			fadeOutOnExitScript.fadeOut(exitTime);
		}
		
		// An axis whose outFromSpot component is zero is left where it is.
		if (outFromSpot.y != 0) {
			transform.DOLocalMoveY(outFromSpot.y, exitTime);
		}
		if (outFromSpot.x != 0) {
			transform.DOLocalMoveX(outFromSpot.x, exitTime);
		}

		StartCoroutine(exitCountdown(exitTime));
	}

	IEnumerator enterCountdown(float time) {
		// A 0.03 s margin past the activation tween before floating takes over the position.
		yield return new WaitForSeconds(time + 0.03f);
		isReady = true;
	}

	IEnumerator exitCountdown(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		// Fades the parent only when the panel is disabled while ready. Exit has already cleared
		// isReady and faded, so its own deactivation does not fade twice.
		if (isReady)
		{
			panelParent.FadeOut();
		}
	}
}
