/*
 * Plays a punch-scale animation every time the object is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class UiPunchScale : MonoBehaviour {

	public float delay = 0f, duration = 0.5f, elasticity = 1f, punchScale = 2f;

	public int vibrato = 10;

	void OnEnable () {
		// Resets the scale first so a re-enable does not start from a mid-punch scale.
		transform.localScale = Vector3.one;
		transform.DOPunchScale(new Vector3(punchScale, punchScale, 1), duration, vibrato, elasticity);
	}
}
