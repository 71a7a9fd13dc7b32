/*
 * Shows collected unlock items against one level's requirement as "collected/goal", refreshed by
 * Initialize and on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCollectedSection : MonoBehaviour {

	public Text statusText;


	private int idForProgressLevel;

	public void Initialize(int lvlID){
		// An ID of zero means no level; it is ignored and keeps any earlier ID, and retrieveStatus
		// does nothing until a nonzero ID is stored.
		if (lvlID == 0)
			return;
		idForProgressLevel = lvlID;
		retrieveStatus ();
	}

	void OnEnable(){
		retrieveStatus ();
	}

	private void retrieveStatus(){
		if (idForProgressLevel == 0)
			return;
		float collected = Singleton<MainManager>.Instance.getCollectedUnlockItemsProgress ();
		float goal = Singleton<MainManager>.Instance.getCollectedUnlockLevelRequirement (idForProgressLevel);
		// Whole-valued floats print without decimals, so 3 and 10 show as "3/10".
		statusText.text = collected + "/" + goal;
	}


}
