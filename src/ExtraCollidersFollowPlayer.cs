/*
 * Pins this object to x zero and to the player's current height every frame.
 */
using UnityEngine;

public class ExtraCollidersFollowPlayer : MonoBehaviour {
    private Transform player;
	void Start () {
        player = Singleton<Player>.Instance.transform;
    }
	
	void Update () {
        transform.position = new Vector2(0, player.position.y);
	}
}
