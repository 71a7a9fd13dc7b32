/*
 * Shows how many notes of a level have been collected, as "taken/total". When enabled it reads the
 * current level, waits 2 s, fades text and image out, and disables itself 1 s later. Initialize
 * sets an explicit level instead and ignores id 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectedNotesIngame : MonoBehaviour {

    public Text statusText;
    private int idForProgressLevel;
    public UiFadeIn imgFade;
    public UiFadeInText txtFade;

    Coroutine c;
    
    public void Initialize(int lvlID)
    {
        if (lvlID == 0) return;
        idForProgressLevel = lvlID;
        retrieveStatus();
    }

	void OnEnable () 
    {
        if (Singleton<SpawnManager>.Instance.currentLevel == null) {
            return;
        }
        idForProgressLevel = Singleton<SpawnManager>.Instance.currentLevel.id;
        retrieveStatus();
        // Stopping the previous countdown means each enable gets the full 3 s display.
        if (c != null)
        {
            StopCoroutine(c);
        }
        c = StartCoroutine(disableCountdown());

	}

    void retrieveStatus()
    {
        int cnt = 0;
        // For example, flags [true, false, true] give "2/3".
        bool[] notesSolved = Singleton<MainManager>.Instance.getCollectableTakenForLevel(idForProgressLevel);
        foreach (bool b in notesSolved)
        {
            if(b)cnt++;
        }
        statusText.text = cnt + "/" + notesSolved.Length;
    }

    IEnumerator disableCountdown()
    {
        yield return new WaitForSeconds(2);
        txtFade.Exit();
        imgFade.Exit();
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }
}
