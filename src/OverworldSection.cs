/*
 * Holds one overworld section's settings and whether it has been passed. OnEnter logs the first
 * entry text only while unpassed, and shows the overworld settings and info UI if
 * showInterfaceBeforePassed is set. OnLastInteraction marks the section passed and then always
 * shows that UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverworldSection : MonoBehaviour {

    public int ID;
    public sectionType type;

    [Header("Level")]
    public OverworldSectionLevel level;
    public bool isPassed;
    public bool showInterfaceBeforePassed;
    public int associatedLevel;

    [TextArea]
    public List<string> entryText = new List<string>();

    public List<int> levelSectionList = new List<int>();
    public List<OverworldSectionLevel.extendedLevelSection> extendedLevelSectionList = new List<OverworldSectionLevel.extendedLevelSection>();
    public int sectionOffsetFactor = 1;

    public float xOffset;

    public float playerOffset;

    public enum sectionType {
        storySection,
        interactableSection,
        levelSection,
        empty,
        bossSection
    }

    public void passLevel()
    {
        isPassed = true;
    }

    public bool isSectionPassed()
    {
        return isPassed;
    }

    public void OnEnter()
    {
        // Checking the count first avoids an index error on an empty list.
        if (entryText.Count > 0 && !isPassed)
        {
            Debug.Log(entryText[0]);
        }
        if (showInterfaceBeforePassed)
        {
            Singleton<UIManager>.Instance.scrOverworldControl.showSettingsAndInfo();
        }
    }

    public void OnLastInteraction()
    {
        passLevel();
        Singleton<UIManager>.Instance.scrOverworldControl.showSettingsAndInfo();
    }
}
