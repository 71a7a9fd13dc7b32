/*
 * Deactivates a spawned object once the player is more than five units below it, unless
 * disableAutomaticDeactivation is set. The player is taken from the Player singleton at Start.
 */
using UnityEngine;

public class spawnableObject : MonoBehaviour {

    #region Fields
    public float    progressReq;
    public float    progressRoof;
    public Player   player;

    public bool isAvailableForTutorialMode;

    public bool disableAutomaticDeactivation;

    #endregion

    #region Unity methods
    void Start () {
        player = Singleton<Player>.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        // With the object at y 10, the player at y 4.9 deactivates it, while the player at y 5
        // does not.
        if (player.transform.position.y < transform.position.y - 5 && !disableAutomaticDeactivation)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion
}
