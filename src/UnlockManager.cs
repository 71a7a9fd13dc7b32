/*
 * Tracks which upgrades the player owns and which are switched on, each indexed by its position in
 * unlocks. loadUpgrades pulls both from MainManager: an int array with 1 for each owned index, and
 * a bool array of equipped ones. buyUnlock and toggleUnlock change that state and send both arrays
 * back to MainManager to save. loadUpgrades has to run first, because it is the only place that
 * fills bought.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockManager : Singleton<UnlockManager> {

    /// <summary>
    /// Indexes of owned upgrades. A Contains check before every Add keeps ids from appearing twice.
    /// </summary>
    private List<int> boughtUnlocks = new List<int>();
    public bool[] usedUnlocks = new bool[12];
    public List<Unlock> unlocks = new List<Unlock>();

    /// <summary>
    /// Owned flags as loaded, where 1 means owned. The same array is written to and saved back.
    /// </summary>
    int[] bought;
	void Awake () 
    {
        // Sized to the catalog here, but loadUpgrades replaces it with the array MainManager
        // returns.
        usedUnlocks = new bool[unlocks.Count];
	}

    //Loads all upgrades and decides which ones the player actually owns so we can figure out what the player has equipped
    //First we need to know what upgrades have actually been bought, then we need to know which of those are actually being used
    public void loadUpgrades()
    {


        Debug.Log("LOADING UPGRADES");

        
        usedUnlocks = MainManager.Instance.getEquippedUnlocks();
        bought = MainManager.Instance.getUnlocks();

        Debug.Log("Adding list of unlocks of length: " + bought.Length);
        int i = 0;
        boughtUnlocks.Clear();
        // The position in bought is the upgrade id, so bought = {1, 0, 1} adds ids 0 and 2. Any
        // value other than 1 counts as not owned.
        foreach (int unlock in bought)
        { 
            // The Contains check stops repeated loads from adding the same id again.
            if (unlock == 1 && !boughtUnlocks.Contains(i))
            {
                boughtUnlocks.Add(i);
            }
            i++;
        }
        //boughtUnlocks - all the unlocks the player actually owns
        //usedUnlocks - all the unlocks the player has actually equipped

    }

    //BUY A NEW UPGRADE
    public void buyUnlock(int id)
    {
        if (!boughtUnlocks.Contains(id))
        {
            // Nothing changes unless removeCurrency returns true, so a failed payment leaves
            // ownership and equipped state as they were.
            if (MainManager.Instance.removeCurrency(unlocks[id].cost))
            {
                boughtUnlocks.Add(id);
                // A new purchase is equipped at once, and both arrays are saved before the item is
                // shown and achievements are checked.
                usedUnlocks[id] = true;
            

                //now we save the bought unlocks to the file system
                bought[id] = 1;
                MainManager.Instance.saveUpgrades(bought, usedUnlocks);

                UIManager.Instance.displayUnlock(unlocks[id]);
                HighscoreManager.Instance.checkAchievements();
            }
        }
    }

    //IS THE UPGRADE UNLOCKED
    public bool isUnlocked(int id)
    {
        return boughtUnlocks.Contains(id);
    }

    //GET THE LIST OF UNLOCKS THE PLAYER OWNS
    public List<Unlock> getUnlocks()
    {
        List<Unlock> result = new List<Unlock>();
        // The result follows the order upgrades were added, not id order.
        foreach (int id in boughtUnlocks)
        {
            result.Add(unlocks[id]);
        }
        return result;
    }

    //"EQUIPS" THE SELECTED UPGRADE
    public void toggleUnlock(int id)
    {
        Debug.Log("Toggling use for: " + unlocks[id].name + ". It should now be: " + !usedUnlocks[id]);
        usedUnlocks[id] = !usedUnlocks[id];
        
        // Saves after every toggle, so the equipped state persists together with the owned flags.
        MainManager.Instance.saveUpgrades(bought, usedUnlocks);
    }

    //IS THE UPGRADE CURRENTLY BEING USED
    public bool isUsed(int id)
    {
        return usedUnlocks[id];
    }

    // RETURNS AN ARRAY OF BOOLEANS REPRESENTING THE UPGRADES THAT ARE CURRENTLY BEING USED
    public bool[] getUsedUpgrades() 
    {
        // Returns the live array, not a copy, so later toggles show up in the caller's reference.
        return usedUnlocks;
    }

    //RETURNS AN ARRAY OF INTS REPRESENTING THE UPGRADES THAT ARE CURENTLY OWNED
    public int[] getUnlockedUpgrades()
    {
        // Rebuilt from boughtUnlocks. With four unlocks and ids 3 and 1 owned, the result is {0,
        // 1, 0, 1}.
        int[] result = new int[unlocks.Count];
        foreach (int id in boughtUnlocks)
        {
            result[id] = 1;
        }
        return result;
    }


}
