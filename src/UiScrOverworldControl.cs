/*
 * Runs the overworld screen. It tracks the current section index and, on next or previous, moves
 * the camera and the OverworldManager's section together. It also shows or hides the navigation,
 * play and store buttons to match the current section. When that section is an unpassed level
 * section, setButtons opens the story screen with the section's entry text and sets an overlay
 * flag that keeps the controls hidden. Update watches for the story screen to deactivate itself,
 * and showSettingsAndInfo clears the flag and rebuilds the buttons.
 */
using UnityEngine;

public class UiScrOverworldControl : UiScreen {
    public int currentLevel;
    public ButtonAnimationsWithDelay nextLevelBtn;
    public ButtonAnimationsWithDelay prevLevelBtn;
    public ButtonAnimationsWithDelay playLevelButton;
    public ButtonAnimationsWithDelay storeButton;
    public ButtonAnimationsWithDelay settingsButton;

    public CameraFollow cam;

    public OverworldSection currentOS;

    public UiScrStory storyScreen;

    private bool isDisplayingOverlay = false;

    /// <summary>
    /// Highest valid section index. Awake replaces the 5 with the section count minus one, so 4
    /// sections give indices 0 to 3.
    /// </summary>
    int maxLevel = 5;

    private void Awake() {
        // Starts on the first section, which matches currentLevel's default of 0.
        currentOS = Singleton<OverworldManager>.Instance.sections[0];

        maxLevel = Singleton<OverworldManager>.Instance.sections.Count - 1;
    }

    protected override void SecondOnEnable() {
        setButtons();
    }

    void setButtons() {
        if(currentOS != null) {
            // An unpassed level section must show its story first, so navigation is withdrawn and
            // the story opens; the chapter shown is associatedLevel plus one, so level 0 reads as
            // Lost Note 1.
            if(!currentOS.isSectionPassed() && currentOS.type == OverworldSection.sectionType.levelSection) {
                nextLevelBtn.Exit();
                prevLevelBtn.Exit();

                storyScreen.gameObject.SetActive(true);

                storyScreen.Initialize(currentOS.associatedLevel + 1, currentOS.entryText, false);

                isDisplayingOverlay = true;
            }
        }



        if(!isDisplayingOverlay) { 
            // Next is offered only below the last index and when the current section is passed or
            // empty, so an unplayed level cannot be skipped.
            if (currentLevel != maxLevel && (currentOS.isSectionPassed() || currentOS.type == OverworldSection.sectionType.empty)) { nextLevelBtn.gameObject.SetActive(true); nextLevelBtn.Enter(); } else { nextLevelBtn.Exit(); }
            if(currentLevel != 0) { prevLevelBtn.gameObject.SetActive(true); prevLevelBtn.Enter(); } else { prevLevelBtn.Exit(); }

            if (currentOS.type == OverworldSection.sectionType.levelSection) {
                playLevelButton.gameObject.SetActive(true);
                playLevelButton.Enter();

                // The store button is activated only when the player has currency, but Enter is
                // still called; with zero currency its active state is left as it was.
                if (Singleton<MainManager>.Instance.getCurrency() > 0) { storeButton.gameObject.SetActive(true); }
                
                storeButton.Enter();

            } else { 
                playLevelButton.ExitAndDisable();
                if(storeButton.gameObject.activeInHierarchy) {
                    storeButton.ExitAndDisable();
                }
            }
        } else { //display overlay
            nextLevelBtn.Exit();
            prevLevelBtn.Exit();
            playLevelButton.Exit();
        }
    }

    public void nextLevel() {
        if(currentLevel != maxLevel) {
            cam.snapToNextWorld();
            currentLevel++;

            // The camera, the index and currentOS move together, so the button state always
            // matches the section shown.
            currentOS = Singleton<OverworldManager>.Instance.snapToSection(currentLevel);
            
        }

        setButtons();
    }

    public void prevLevel() {
        if(currentLevel != 0) {
            cam.snapToPrevWorld();
            currentLevel--;

            currentOS = Singleton<OverworldManager>.Instance.snapToSection(currentLevel);
          
        }

        setButtons();
    }

    public void showSettingsAndInfo() {
        Debug.Log("Show normal overworld UI");

        // Clearing the flag lets setButtons take the normal path, unless the current section still
        // needs its story, in which case the overlay opens again.
        isDisplayingOverlay = false;
        setButtons();

        
    }

    public void showSettingsTab() {

    }

    public void showPlayButton() {

    }

    public void hidePlayButton() {
    }

    private void Update() {
        // A level section's story has been read to its end: the section is passed and the
        // controls come back.
        if (isDisplayingOverlay && !storyScreen.gameObject.activeSelf) {
            currentOS.OnLastInteraction();
        }
    }
}
