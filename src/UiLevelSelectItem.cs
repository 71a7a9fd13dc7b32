/*
 * Fills one level-select entry from a LevelContainer and switches it between locked and unlocked
 * looks. setUp stores the level, copies its text, sprites and glow tint, then calls setLockStatus,
 * which asks MainManager whether the level is unlocked; OnEnable repeats that check when the entry
 * is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLevelSelectItem : MonoBehaviour
{

    public Text Title;
    public Text Description;
    public UiCollectedSection collectedProgress;
    public Text HighScoreValueText;
    public Image Img;
    public Image BG;
    public Image HighlightGlow;
    public GameObject lockedSymbol;
    public Shadow titleShadow;
    public Color TitleColorUnlocked;
    public Color TitleColorLocked;
    public Color TitleShadowColorUnlocked;
    public Color TitleShadowColorLocked;
    private LevelContainer level;
    public GameObject showOnLock;
    public GameObject showOnUnlock;

    private bool isUnlocked;


    void OnEnable()
    {
        // Skipped until setUp has stored a level, so enabling an entry before setUp changes
        // nothing.
        if (level != null)
        {
            setLockStatus(level);
        }
    }

    public void setUp(LevelContainer lvl)
    {
        level = lvl;

        Title.text = lvl.Name;
        Description.text = lvl.Description;
        HighScoreValueText.text = Singleton<MainManager>.Instance.getHighscore(lvl.id).ToString();
        Img.sprite = lvl.lvlSprite;
        Img.SetNativeSize();
        // Takes only the level's RGB and keeps the glow's current alpha.
        HighlightGlow.color = new Color(lvl.highlightColor.r, lvl.highlightColor.g, lvl.highlightColor.b, HighlightGlow.color.a);
        BG.sprite = lvl.lvleBGSprite;
        setLockStatus(lvl);
    }

    public void setLockStatus(LevelContainer lvl)
    {
        isUnlocked = Singleton<MainManager>.Instance.isLevelUnlocked(lvl.id);
        if (isUnlocked)
        {
            Title.color = TitleColorUnlocked;
            titleShadow.effectColor = TitleShadowColorUnlocked;
            lockedSymbol.SetActive(false);

            collectedProgress.gameObject.SetActive(false);
        }
        else
        {
            Title.color = new Color(0.8f,0.8f,0.8f, 1);

            Title.color = lvl.weakHighlightColor;
            titleShadow.effectColor = TitleShadowColorLocked;
            lockedSymbol.SetActive(true);

            // Collected-items progress appears only on locked entries.
            collectedProgress.gameObject.SetActive(true);
            collectedProgress.Initialize(level.id);
        }

        // Both states set these objects and the description, so a later call after unlocking fully
        // swaps the look.
        showOnLock.SetActive(!isUnlocked);
        showOnUnlock.SetActive(isUnlocked);
        Description.gameObject.SetActive(isUnlocked);
    }
}
