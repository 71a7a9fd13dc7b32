/*
 * Asks the spawn manager to show the level story once per enable when the player touches this
 * trigger.
 */
using UnityEngine;

public class StoryTrigger : MonoBehaviour {

	private bool hasShownThis = false;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Player" && !hasShownThis)
		{
			onPlayerEntry();
		}
	}

	/// <summary>
	/// Stay also fires, so a player already inside when the trigger is re-enabled still gets the
	/// story.
	/// </summary>
	private void OnTriggerStay2D(Collider2D col)
	{
		if (col.tag == "Player" && !hasShownThis)
		{
			onPlayerEntry();
		}
	}

	private void OnEnable()
	{
		hasShownThis = false;
	}

	void onPlayerEntry()
	{
		hasShownThis = true;
		Singleton<SpawnManager>.Instance.displayLevelStory(false);
	}
}
