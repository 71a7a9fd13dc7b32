/*
 * While isActive is set, it enables bossMonster and each frame puts this object at x = 0, level
 * with the player's y position.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

    public bool isActive;
    public GameObject bossMonster;
    
	void OnEnable () 
    {
        
	}

    void Reset()
    {
        isActive = false;
    }

	void Update () 
    {
        if (isActive)
        {
            bossMonster.SetActive(true);
            transform.position = new Vector2(0, Singleton<Player>.Instance.transform.position.y);
        }

	}
}
