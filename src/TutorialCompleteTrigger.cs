/*
 * Completes the tutorial through the spawn manager when the player enters or leaves, so it can
 * fire twice.
 */
using UnityEngine;

public class TutorialCompleteTrigger : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag.Equals("Player")) {
			Singleton<SpawnManager>.Instance.completeTutorial();
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		if (col.tag.Equals("Player")) {
			Singleton<SpawnManager>.Instance.completeTutorial();
		}
	}
}
