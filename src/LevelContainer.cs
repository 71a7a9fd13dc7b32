/*
 * Holds the data one level is authored with in the Inspector: its id, spawn pool, texts, sprites,
 * colours, story sections and associated collectable ids. RewardPanel reads id, Name, lvlSprite
 * and highlightColor from it. StartTutorial and StoryParts are OverworldSectionLevel objects in
 * the scene.
 */
using System;
using UnityEngine;
public class LevelContainer : MonoBehaviour
{
    /// <summary>
    /// RewardPanel treats 0 as "no level to start", so a playable level should use a non-zero id.
    /// </summary>
    public int id;
    public Pool spawnPool;
    public string Name;
    public string Description;
    public GameObject Backdrop;
    public Sprite lvlSprite;
    public Sprite lvleBGSprite;
    public OverworldSectionLevel StartTutorial;
    public OverworldSectionLevel[] StoryParts;
    public Color BackgroundColor = Color.black;
    public Color highlightColor = Color.cyan;
    public Color weakHighlightColor = Color.gray;
    public int[] associatedCollectables;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
