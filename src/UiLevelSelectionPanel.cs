/*
 * Builds one level-select item per level in the spawn manager and pages through them horizontally,
 * one level per page width. Awake clears whatever items sit under the container and instantiates
 * fresh ones in level order. Start sets up the scroll group and snap, then computes the page width
 * and the last valid index. Each activation sets up every item again from its level. scrollToNext
 * and scrollToPrev move selectedLevel one step and animate the container there, while setIndex
 * updates arrows, dots, play button and scroll group without moving the container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;

// ReSharper disable once CheckNamespace
public class UiLevelSelectionPanel : UiScreen {

    /// <summary>
    /// Indexes both the spawn manager's level list and uiLevelSelectItemsInstantiated. scrollToNext
    /// and scrollToPrev keep it within 0..maxSelectedLevelValue, but setIndex and scrollToIndex
    /// assign it without a bounds check.
    /// </summary>
    private int selectedLevel = 0; // the currently visible children index (selected level)
    /// <summary>
    /// Set in Start to the level count minus one. With a single level it is 0, so both arrows are
    /// hidden.
    /// </summary>
    private int maxSelectedLevelValue; // Used to determine when respective arrow should be visible or not

    public RectTransform levelContainer; //to animate

    public ButtonAnimationsWithDelay prevBtn;
    public ButtonAnimationsWithDelay nextBtn;

    public NavigationDots navDots;

    public UiScrollSnap uiScrollSnap;

    /// <summary>
    /// Overwritten in Start with scrollGroup.childWidthMultiplier, so the inspector value only
    /// matters before Start runs.
    /// </summary>
    public float screenWidthMultiplier = 1f;
    /// <summary>
    /// Width of one page: the UI manager's rect width times the multiplier. For example, 1080 × 0.8
    /// gives 864.
    /// </summary>
    private float screenWidth;


    public UiLevelSelectItem uiLevelSelectItemPrefab;

    /// <summary>
    /// Holds one item per level in the same order as the spawn manager's levels; setUpLevels and
    /// playSelectedLevel index both lists with the same number.
    /// </summary>
    private readonly List<UiLevelSelectItem> uiLevelSelectItemsInstantiated = new List<UiLevelSelectItem>();

	public UiHorizontalScrollGroup scrollGroup;
	
	public UiSwitchableButton playButton;

    private bool hasStarted = false;
    
	private void Awake () {

        // Destroying prefab children (primitive test levels)
	    foreach (var child in levelContainer.GetComponentsInChildren<UiLevelSelectItem>()) {
	        Destroy(child.gameObject);
	    }
        
        // Setting up UI levels
        foreach (var item in Singleton<SpawnManager>.Instance.levels)
        {

            // Parenting in level order makes child order match level index.
            var uiLevel = Instantiate(uiLevelSelectItemPrefab, Vector3.zero, Quaternion.identity,
                levelContainer.transform);

            uiLevel.setUp(item);

            uiLevelSelectItemsInstantiated.Add(uiLevel);

        }
        
        
    }

    private void Start () {
		// The scroll group and snap are set up before the group's childWidthMultiplier is read
		// below.
		scrollGroup.setUp();
		scrollGroup.instantiateAllChildren();
	    uiScrollSnap.setUp();
	    screenWidthMultiplier = scrollGroup.childWidthMultiplier;
		screenWidth = Singleton<UIManager>.Instance.GetComponent<RectTransform>().rect.width * screenWidthMultiplier;
        maxSelectedLevelValue = Singleton<SpawnManager>.Instance.levels.Count - 1;
        hasStarted = true;
    }

    protected override void SecondOnEnable() {
		Debug.Log("Activating Level select");
        setUpLevels();
	    navDots.setCurrent(selectedLevel);
	}


    private void setUpLevels()
    {
        // If the level list no longer matches the items created in Awake, this only logs and skips
        // the refresh, rather than indexing past either list.
        if (Singleton<SpawnManager>.Instance.levels.Count != uiLevelSelectItemsInstantiated.Count) {
            Debug.LogError("NOT SAME AMOUNT OF LEVELS AND LEVEL OBJECTS IN UI");
            return;
        }

        var i = 0;
        foreach (var level in Singleton<SpawnManager>.Instance.levels)
        {
            uiLevelSelectItemsInstantiated[i].setUp(level);
            i++;
        }
    }

    public void scrollToNext()
    {
        // At the last index this does nothing, so the next arrow cannot run past the end.
        if (selectedLevel < maxSelectedLevelValue)
        {
            selectedLevel++;

            scrollToIndex(selectedLevel);

        }

    }

    public void scrollToPrev()
    {
        // At index 0 this does nothing.
        if (selectedLevel - 1 >= 0)
        {
            selectedLevel--;
            scrollToIndex(selectedLevel);

        }

    }

    private void scrollToIndex(int index)
    {
        selectedLevel = index;

        var spacing = scrollGroup != null ? scrollGroup.spacing : 0;
        // Stops a running container tween without completing it, so a quick second press starts
        // from the current position instead of stacking tweens.
        levelContainer.DOKill(false);
        // Target x is -(index × screenWidth + index × spacing). For example, with screenWidth 864,
        // spacing 20 and index 2, this gives -1768.
        levelContainer.DOAnchorPosX((index * screenWidth * -1f) - (index * spacing), 0.36f);
        uiScrollSnap.scrollForDuration(0.5f);
        
        // The next arrow hides at the last index or beyond; the previous arrow hides only at
        // exactly 0.
        if (selectedLevel >= maxSelectedLevelValue)
        {
            nextBtn.Exit();

        }
        else
        {
            nextBtn.Enter();
        }

        if (selectedLevel == 0)
        {
            prevBtn.Exit();
        }
        else
        {
            prevBtn.Enter();
        }
        navDots.setCurrent(index);

	    if(scrollGroup != null)
			scrollGroup.moveToFront(index);

        Singleton<AudioManager>.Instance.PlayUiSound((int) AudioManager.uiSounds.swoosh);

    }
    
    /// <summary>
    /// Same arrow, dot and scroll-group refresh as scrollToIndex, but without tweening the
    /// container or playing a sound, and it also sets the play button from the unlock state.
    /// </summary>
    public void setIndex(int index)
    {
        selectedLevel = index;

        if (selectedLevel >= maxSelectedLevelValue)
        {
            nextBtn.Exit();

        }
        else
        {
            nextBtn.Enter();
        }

        if (selectedLevel == 0)
        {
            prevBtn.Exit();
        }
        else
        {
            prevBtn.Enter();
        }
        
        navDots.setCurrent(index);
		// The play button state follows whether MainManager reports this index as unlocked.
		playButton.setState(Singleton<MainManager>.Instance.isLevelUnlocked(index));

		if(scrollGroup != null)
			scrollGroup.moveToFront(index);

    }

    public void playSelectedLevel()
    {
		if(Singleton<MainManager>.Instance.isLevelUnlocked(selectedLevel))
	        Singleton<GamePlayManager>.Instance.startLevel(selectedLevel);
	    else {
			Debug.Log("IS LOCKED, BUT YOU CAN PLAY.");
			// For a locked level this calls the purchase manager instead of starting the level,
			// then sets the item up again from its level entry.
			Singleton<IAPManager>.Instance.BuyUnlockLevel(selectedLevel);
			uiLevelSelectItemsInstantiated[selectedLevel].setUp(Singleton<SpawnManager>.Instance.levels[selectedLevel]);
		}
    }

    public void openSelectedLevelHighscore()
    {
        Singleton<HighscoreManager>.Instance.activateHighscore(selectedLevel);
    }
    
}
