/*
 * Tracks which overworld section the player is at, moves the player object between sections and
 * counts completed story sections. Start clears every section's pass flag and selects the first
 * section. snapToSection and levelCompleted then change currentSection by list index, and
 * levelCompleted uses the current section's ID plus one, so section IDs serve as list indices.
 * getTotalDistanceToIndex turns a section index into a horizontal distance built from sectionStep
 * and the offsets of earlier sections.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverworldManager : Singleton<OverworldManager>
{
    public OverworldPlayer overworldPlayer;

    private int storySectionsCompleted;
    public OverworldSection currentSection;
    public int passedLevels;

    public float sectionStep = 2f;

    public List<OverworldSection> sections = new List<OverworldSection>();

    int snappedToSection;

    // Use this for initialization
    void Start()
    {
        currentSection = sections[0];
        foreach (OverworldSection os in sections)
        {
            os.isPassed = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void completeStorySection()
    {
        // The counter rises only while the current section's ID is above it, so revisiting an
        // earlier section leaves it unchanged, and each call adds at most one.
        if (currentSection.ID > storySectionsCompleted)
        {
            storySectionsCompleted++;
        }
    }

    public OverworldSection snapToSection(int snappedTo)
    {
        snappedToSection = snappedTo;
        overworldPlayer.MoveToWorld(snappedTo);
        currentSection = sections[snappedTo];
        return currentSection;
    }

    public OverworldSection getSectionFromIndex(int index)
    {
        return sections[index];
    }

    public float getTotalDistanceToIndex(int index)
    {
        // Example: sectionStep 2, index 2, sections 0 and 1 with factor 1 and xOffset 0.5, and
        // section 2 with xOffset 0.5 gives 2 + 2.5 + 2.5 + 0.5 = 7.5. Index 0 gives sectionStep
        // plus the first section's xOffset.
        float distance = sectionStep;
        List<OverworldSection> subsections = sections.GetRange(0, index);
        foreach (OverworldSection os in subsections)
        {
            distance += (os.sectionOffsetFactor * sectionStep) + os.xOffset;
            Debug.Log("Os.Xoffset = " + os.xOffset + ".  For os: " + os.ID);
        }
        distance += sections[index].xOffset; //Add offset of selected section, as we don't know whether it has been incremented yet
        return distance;
    }

    public void startLevel()
    {
        currentSection.passLevel();
        // Story sections are marked passed but do not enter a level.
        if (currentSection.type == OverworldSection.sectionType.storySection)
            return;
        else
            overworldPlayer.enterLevel();
    }

    public void exitOverworld()
    {
        overworldPlayer.backToMain();
    }

    public void levelCompleted()
    {
        // The section is advanced first, so completeStorySection compares against the new
        // section's ID.
        currentSection = sections[currentSection.ID + 1];
        completeStorySection();
    }

    public void enterOverworld()
    {
        overworldPlayer.enterOverworld(MainManager.Instance.getCurrentStoryProgress());
    }
}
