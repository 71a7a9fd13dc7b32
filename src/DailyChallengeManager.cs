/*
 * Keeps at most one daily challenge at a time. It picks a random kind and size, turns them into a
 * target and a reward, feeds round results into progress, and pays out on completion. Challenge
 * parameters, progress and the time of the last challenge are mirrored into MainManager.
 * loadChallenge rebuilds a stored challenge through the same newChallenge path that random
 * challenges use. A new challenge can be requested only when at least 20 hours separate now from
 * the stored time, which is stamped both when a challenge is issued and when one is completed.
 * submitToChallenge takes a round's score, kills and combo and routes the stat matching the
 * challenge type into progress.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class DailyChallengeManager : Singleton<DailyChallengeManager>
{
    /// <summary>
    /// completionValue holds the target already scaled by newChallenge, and reward is the currency
    /// paid when that target is reached.
    /// </summary>
    [System.Serializable]
    public class DailyChallenge
    {
        public ChallengeType type = ChallengeType.getScore;

        public int completionValue = 10;
        public bool singleRound;
        public int reward = 50;

        public DailyChallenge(ChallengeType t, int cv, bool sr, int rewardVal)
        {
            type = t;

            completionValue = cv;
            singleRound = sr;

            reward = rewardVal;
        }

        /// <summary>
        /// Builds a sentence from the type and target. For example, getCombo with 8 and singleRound
        /// gives "Get a combo of 8 in a single round.".
        /// </summary>
        public string Description()
        {
            string text = string.Empty;

            if (type == ChallengeType.getEnemyKills)
                text += "Kill " + completionValue + " enemies";
            else if (type == ChallengeType.getCombo)
                text += "Get a combo of " + completionValue;
            else if (type == ChallengeType.getScore)
                text += "Get a score of " + completionValue;

            if (singleRound)
                text += " in a single round";

            return text + ".";
        }
    }

    public enum ChallengeType
    {
        getEnemyKills, getCombo, getScore
    }

    /// <summary>
    /// Null before any challenge exists and again after completeChallenge clears it.
    /// </summary>
    public DailyChallenge currentChallenge;
    DateTime LastTimeChallenged;
    /// <summary>
    /// Holds the best single-round value for single-round challenges, or the running total across
    /// rounds otherwise.
    /// </summary>
    int currentValue;

    public DailyChallenge getCurrentChallenge()
    {
        if (currentChallenge == null) return null;
        // A challenge whose target is 0 counts as none, so stored data with val 0 hides it from
        // callers.
        return (currentChallenge.completionValue == 0) ? null : currentChallenge;
    }

    public int getProgress()
    {
        return currentValue;
    }

    /// <summary>
    /// Returns whether a new challenge was issued; the analytics event is sent only in that case,
    /// after the new challenge exists.
    /// </summary>
    public bool requestNewChallenge()
    {
        bool sendNew = canRequestNewChallenge();
        if (sendNew)
        {
            newRandomChallenge();
            Analytics.CustomEvent("NewDailyChallenge", new Dictionary<string, object>
            {
                {"ChallengeType", currentChallenge.type.ToString() }
            });
        }
        return sendNew;
    }

    public bool canRequestNewChallenge()
    {
        DateTime now = DateTime.Now;
        LastTimeChallenged = Singleton<MainManager>.Instance.getLastChallengeDate();

        // Duration makes the gap absolute, so a stored time in the future is measured the same way
        // as one in the past.
        TimeSpan dif = now.Subtract(LastTimeChallenged).Duration();

        // Together these mean at least 20 hours apart: Hours is only the 0–23 hour part, so Days
        // >= 1 covers every longer gap.
        if (dif.Days >= 1 || dif.Hours >= 20)
        {
            return true;
        }
        Debug.Log("New challenge not accepted... Latest was: "+ Singleton<MainManager>.Instance.getLastChallengeDate());
        return false;
    }

	/// <summary>
	/// Rebuilds a challenge from stored parameters and restores completion as its progress;
	/// newChallenge writes the same values back to storage.
	/// </summary>
	public void loadChallenge(int val, int type, int completion, bool single)
    {
        Debug.Log("Loading challenge of type "+ type + ". Progress is: "+completion);
        newChallenge(val, type, completion, single);
    }

    void newRandomChallenge()
    {
        // Integer Range excludes its upper bound. Type is 1 to 3, val is 2 to 9 once level 2 is
        // unlocked (else 2 to 4), and single is 0 or 1, an even split.
        int type = UnityEngine.Random.Range(1, 4);
        int upper = (Singleton<MainManager>.Instance.isLevelUnlocked(2))? 10 : 5;
        int val = UnityEngine.Random.Range(2, upper);
        bool single = (UnityEngine.Random.Range(0, 2)) >= 1;

        newChallenge(val, type, 0, single);

        // Stamping the issue time here starts the 20-hour wait for the next request.
        Singleton<MainManager>.Instance.setTimeForChallenge(DateTime.Now);
        try
        {
            // A missing button is simply skipped; the catch only logs when the lookup or refresh
            // throws.
            UiDailyChallengeButton challengeButton = GameObject.FindObjectOfType<UiDailyChallengeButton>();
            if(challengeButton != null)
            {
                challengeButton.setChallengeProgress();
            }
        }
        catch
        {
            Debug.LogError("NO DAILY CHALLENGE BUTTON");
        }

    }

    /// <summary>
    /// Maps type 1 to score at val*500, type 2 to kills at val*5, and anything else to combo at
    /// val*2, forced single-round. Multi-round targets are five times larger, and the reward is
    /// val*25. For example, val 4, type 1, not single gives 2000*5 = 10000 with reward 100.
    /// </summary>
    void newChallenge(int val, int type, int completion, bool isSingle)
    {
        currentValue = 0;

        int completionTarget = 1000;
        ChallengeType t = ChallengeType.getScore;
        if (type == 1)
        {
            t = ChallengeType.getScore;
            completionTarget = val * 500;
        }
        else if (type == 2)
        {
            t = ChallengeType.getEnemyKills;
            completionTarget = val * 5;
        }
        else
        {
            t = ChallengeType.getCombo;
            completionTarget = val * 2;
            isSingle = true;
        }

        if (!isSingle)
        {
            completionTarget *= 5;
        }

        currentChallenge = new DailyChallenge(t, completionTarget ,isSingle, val * 25);
        currentValue = completion;
        // The raw parameters are saved rather than the derived target, so loading recomputes the
        // same target; for combo, isSingle is saved as the forced true.
        Singleton<MainManager>.Instance.saveCurrentChallenge(val, type, completion, isSingle);
    }

    /// <summary>
    /// Returns the reward if this call completed the challenge, otherwise 0, including when no
    /// challenge is active.
    /// </summary>
    public int submitToChallenge(int Score, int Kills, int Combo)
    {
        int submitValue = 0;

        if (getCurrentChallenge() == null)
            return 0;

        Debug.Log("Submitting values: Score -> " + Score + ", Kills -> " + Kills + ", Combo -> " + Combo);

        switch (currentChallenge.type)
        {
            case ChallengeType.getCombo:
                submitValue = addValueToCurrentChallenge(Combo);
                break;
            case ChallengeType.getEnemyKills:
                submitValue = addValueToCurrentChallenge(Kills);
                break;
            case ChallengeType.getScore:
                submitValue = addValueToCurrentChallenge(Score);
                break;
            default:
                break;
        }

        return submitValue;
    }

    int addValueToCurrentChallenge(int val)
    {
        if (getCurrentChallenge() == null)
            return 0;

        // A single-round challenge completes only when one submitted value reaches the target.
        // Otherwise the best value seen is kept and saved. With a target of 16, rounds of 10 and
        // then 12 leave progress at 12, and a later 16 completes it.
        if (currentChallenge.singleRound)
        {
            if(val >= currentChallenge.completionValue)
            {
                return completeChallenge();
            }
            if(currentValue < val)
            {
                currentValue = val;
                Singleton<MainManager>.Instance.saveCurrentChallengeProgress(currentValue);
            }
        }
        else
        {
            // Cumulative progress adds each round. With a target of 250 kills, rounds of 100, 100
            // and 60 complete on the third.
            currentValue += val;
            if (currentValue >= currentChallenge.completionValue)
            {
                return completeChallenge();
            }
            else
            {
                Singleton<MainManager>.Instance.saveCurrentChallengeProgress(currentValue);
            }
        }

        return 0;
    }

    int completeChallenge()
    {
        // The reward is read before currentChallenge is cleared below. After clearing,
        // getCurrentChallenge returns null, so further submissions return 0 until a new challenge
        // is issued.
        int returnValue = currentChallenge.reward;
        Debug.Log("Challenge is COMPLETE!! You get a small reward of " + currentChallenge.reward);
        Singleton<MainManager>.Instance.completeCurrentChallenge();
        Singleton<MainManager>.Instance.addCurrencyAsReward(currentChallenge.reward);
        // Re-stamping the time at completion makes the 20-hour wait run from completion rather
        // than from issue.
        Singleton<MainManager>.Instance.setTimeForChallenge(DateTime.Now);
        Debug.Log("Time since latest challenge is now " + Singleton<MainManager>.Instance.getLastChallengeDate());
        currentChallenge = null;


        return returnValue;
    }
}
