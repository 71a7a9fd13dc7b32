/*
 * Wins the level when a collider tagged Player enters this 2D trigger, telling the Player
 * singleton first and then the OverworldManager.
 */
using UnityEngine;

public class winLevelTrigger : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter2D (Collider2D collider) {

		if (collider.tag.Equals ("Player")) 
		{
			WinLevel ();
		}
	
	}

	public void WinLevel () 
	{
		Singleton<Player>.Instance.WinLevel ();
		Singleton<OverworldManager>.Instance.levelCompleted ();
	}
}
