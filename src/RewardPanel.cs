/*
 * Fills the reward panel for three cases: a powerup or upgrade unlock, a level unlock, and a level
 * unlocked from collectables. Each setter hides the items and buttons it does not use, so one
 * panel instance can be reused. When a level can be started, continueToNewLevel reads the
 * levelIndex the setter stored.
 */
using UnityEngine;

public class RewardPanel : UiPanel
{
    public UiRewardPanelItem powerupItem;
    public UiRewardPanelItem upgradeItem;
    public UiRewardPanelItem levelItem;
    public ButtonAnimationsWithDelay exitButton;
    public ButtonAnimationsWithDelay playLevelButton;

    /// <summary>
    /// Zero means there is no level to start, so a level whose id is 0 can never be launched from
    /// this panel.
    /// </summary>
    public int levelIndex = 0;
    public void setUnlock(Unlock u){
        levelIndex = 0;
        exitButton.gameObject.SetActive(true);
        playLevelButton.gameObject.SetActive(false);
        levelItem.gameObject.SetActive(false);
        string info = "You unlocked a new ";
        // Exactly one of the powerup and upgrade items stays visible, and the level item is hidden
        // above.
        upgradeItem.gameObject.SetActive(!u.isPowerup);
        powerupItem.gameObject.SetActive(u.isPowerup);

        if(u.isPowerup){
            Title.text = "New Powerup";
            info += "powerup";
            powerupItem.setRewardItem(u.icon,u.powerupBgSprite,u.accentColor);
        }else{
            Title.text = "New Upgrade";
            info += "upgrade";
            upgradeItem.setRewardItem(u.icon,u.accentColor);
        }
        info +=  ": " + u.title;
        Info.text = info;
        Singleton<AudioManager>.Instance.PlayUiSound(2);
    }

    /// <summary>
    /// l is a LevelContainer, so this call picks the level overload. That overload resets
    /// levelIndex to 0, which is why the id is stored afterwards, and the exit button is then
    /// swapped for the play button.
    /// </summary>
    public void setUnlockLevelFromCollectables(LevelContainer l){
        setUnlock(l);
        levelIndex = l.id;
        exitButton.gameObject.SetActive(false);
        playLevelButton.gameObject.SetActive(true); ;
    }
    /// <summary>
    /// If a level was stored, it is started. Otherwise the panel just closes.
    /// </summary>
    public void continueToNewLevel(){
        if(levelIndex != 0){
            Singleton<GamePlayManager>.Instance.startLevel(levelIndex);
        }else{
            Exit();
        }
    }
    public void setUnlock(LevelContainer l){
        levelIndex = 0;
        powerupItem.gameObject.SetActive(false);
        upgradeItem.gameObject.SetActive(false);
        levelItem.gameObject.SetActive(true);
        exitButton.gameObject.SetActive(true);
        playLevelButton.gameObject.SetActive(false);

        levelItem.setRewardItem(l.lvlSprite,l.highlightColor);
        Title.text = "New Level";
        Info.text = "You unlocked a new level: " + l.Name ;
        Singleton<AudioManager>.Instance.PlayUiSound(2);
    }
}
