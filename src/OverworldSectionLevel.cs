/*
 * Level data for an overworld section: the associated level, a story piece, a progress
 * requirement, a spawn multiplier and per-section spawn settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverworldSectionLevel : MonoBehaviour {

    public int ID;

    public int associatedLevel; //level whose layouts are used for section-generation and the overworld-path
    public int spawnablePieceForStory; //level piece id that needs to be passed to enable story sections
    public int progressRequirement;

    [System.Serializable]
    public class extendedLevelSection
    {
        [Header("Section type:")]
        public int id;
        public bool flipped;
        public float forcedProgress;

        [Header("Spawns:")]

        [Header("Currency")]
        public bool currencySpawn;

        [Header("Flying Enemy")]
        public bool flyingEnemySpawn;
        public int flyingEnemySpawnIndex;

        [Header("Wall Enemy")]
        public bool wallEnemySpawn;
        public int wallEnemySpawnIndex;

        [Header("Collectable")]
        public Vector2 collectableSpawnPosition = Vector2.zero;
    }

    public List<extendedLevelSection> extendedLevelSectionList= new List<extendedLevelSection>();

    
    public float spawnChanceMultiplier = 1;

    [TextArea]
    public List<string> entryText = new List<string>();

    void OnEnable()
    {
        // Takes the sibling OverworldSection's list reference, so changes through either component
        // show in both. The list set here is discarded. Without that component this throws.
        extendedLevelSectionList = GetComponent<OverworldSection>().extendedLevelSectionList;
    }
}
