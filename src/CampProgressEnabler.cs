/*
 * Shows camp objects according to unlocked levels. It hides all three first, so calling
 * setCampLevel again after progress reflects the new state.
 */
using UnityEngine;

public class CampProgressEnabler : MonoBehaviour {

    public GameObject firstLvl;
    public GameObject secondLvl;
    public GameObject thirdLvl;

	// Use this for initialization
	void Start () {
        setCampLevel();
	}
    
    public void setCampLevel()
    {
        firstLvl.SetActive(false);
        secondLvl.SetActive(false);
        thirdLvl.SetActive(false);

        // The checks are nested, so a stage shows only if all lower levels are unlocked. With
        // levels 1 and 3 unlocked but not 2, only firstLvl appears.
        if (Singleton<MainManager>.Instance.isLevelUnlocked(1))
        {
            Debug.Log("Level 1 is unlocked");
            firstLvl.SetActive(true);

            if (Singleton<MainManager>.Instance.isLevelUnlocked(2))
            {
                secondLvl.SetActive(true);

                if (Singleton<MainManager>.Instance.isLevelUnlocked(3))
                {
                    thirdLvl.SetActive(true);
                }
            }
        }
     }

}
