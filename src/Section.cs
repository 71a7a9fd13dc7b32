/*
 * A pooled tower piece that gathers its spawn points, places coins and enemies on them, can mirror
 * itself horizontally and deactivates itself when the player is more than 5 units below it. Awake
 * sorts the spawn points by tag once. OnEnable clears the scale and the spawn flags each time the
 * pool reuses the piece, so flip and spawnObjects must come after activation. One spawnObjects
 * overload rolls chances per point, and the other spawns exactly what it is told.
 */
using System.Collections.Generic;
using Dallevex.Generic;
using UnityEngine;




public class Section : MonoBehaviour
{
    public enum sectionType { //enums for tower modes
        spawnable, story, boss
    }

    public Player player;

    /// <summary>
    /// Pool builds this many copies for each unit of its eachTowerAmount, for spawnable pieces
    /// only.
    /// </summary>
    public int poolAmount = 5;
    public float length = 0.8f;
    public GameObject spawns;
    /// <summary>
    /// Left/right weight added to Pool's running balance, negated when the piece is mirrored.
    /// </summary>
    public float balance;
    /// <summary>
    /// The random pick needs progress at least this high before it may choose this piece.
    /// </summary>
    public float progressRec = 0;
    [Range(0f, 1f)]
    public float spawnCurveValue;
    public float spawnCoinChance;
    public float spawnFlyingEnemyChance;
    public float spawnWallEnemyChance;
    /// <summary>
    /// Lets the random pick use this piece to correct an imbalance in either direction.
    /// </summary>
    public bool flippable = false;


    /// <summary>
    /// Set once an exclusive piece has spawned something, and it blocks further rolled spawns until
    /// the next enable.
    /// </summary>
    private bool hasSpawnedSpawnables;
    private bool spawnedWallEnemy;
    private bool spawnedFlyingEnemy;
    public int enemySpawnProgressRec;


    /// <summary>
    /// When set, the first coin batch or enemy blocks later spawns on this piece.
    /// </summary>
    public bool exclusiveSpawns;

    public sectionType type;
    private bool flipped = false;


    public List<Transform> enemySpawnPos = new List<Transform>();
    public List<Transform> enemyWallSpawnPos = new List<Transform>();
    public List<Transform> coinSpawnPos = new List<Transform>();



    void Awake()
    {
        if (spawns != null)
        {
            // Enumerating the returned Transform walks the direct children of spawns, so only
            // points placed directly under it are found. Children with other tags are ignored.
            foreach (Transform spawnPoint in spawns.transform.GetComponentInChildren<Transform>())
            {
                if (spawnPoint.tag == "EnemySpawnPoint")
                {
                    enemySpawnPos.Add(spawnPoint);
                }
                else if (spawnPoint.tag == "CoinSpawnPoint")
                {
                    coinSpawnPos.Add(spawnPoint);
                }
                else if (spawnPoint.tag == "EnemyWallSpawn")
                {
                    enemyWallSpawnPos.Add(spawnPoint);
                }
            }
        }
        
    }

    void OnEnable()
    {
        player = Singleton<Player>.Instance;

        // Undoes any mirroring left from a previous use.
        transform.localScale = Vector2.one;

        hasSpawnedSpawnables = false;
        spawnedFlyingEnemy = false;
        spawnedFlyingEnemy = false;

        flipped = false;
        
    }

    public void spawnObjects(float progress, int spawnedSections)
    {
        // A mirrored piece passes a negative x so its enemies face the other way.
        int spawnDir = 1;
        if (flipped)
        {
            spawnDir = -1;
        }
        // One roll covers all coin points. With exclusiveSpawns the flag is set inside the loop,
        // but every coin point is still filled and only the enemies below are blocked.
        if (Random.Range(0f, 1f) <= spawnCoinChance && !hasSpawnedSpawnables)
        {
            foreach (Transform _point in coinSpawnPos)
            {
                Singleton<SpawnManager>.Instance.spawnPool.currencyPool.spawnRandomGo(_point.position, Vector2.one, progress);
                if (exclusiveSpawns)
                {
                    hasSpawnedSpawnables = true;
                }
            }
        }
        // Enemies wait for enough spawned sections. For example, enemySpawnProgressRec 8 keeps
        // this piece free of enemies until spawnedSections reaches 8.
        if (enemySpawnProgressRec <= spawnedSections)
        {
            foreach (Transform _point in enemySpawnPos)
            {

                // Each point rolls on its own, so two points with chance 0.5 can get zero, one or
                // two flying enemies, unless exclusiveSpawns stops after the first.
                if (Random.Range(0f, 1f) <= spawnFlyingEnemyChance && !hasSpawnedSpawnables)
                {
                    Singleton<SpawnManager>.Instance.spawnPool.flyingEnemyPool.spawnRandomGo(_point.position, new Vector2(spawnDir, 1f), progress);
                    if (exclusiveSpawns)
                    {
                        hasSpawnedSpawnables = true;
                    }
                }
            }
            foreach (Transform _point in enemyWallSpawnPos)
            {
			if (Random.Range(0f, 1f) <= spawnWallEnemyChance && !hasSpawnedSpawnables)
			{
				Singleton<SpawnManager>.Instance.spawnPool.wallEnemyPool.spawnRandomGo(_point.position, new Vector2(spawnDir, 1f), progress);
				if (exclusiveSpawns)
				{
					hasSpawnedSpawnables = true;
				}
			}
		}
        }
    }


    public void spawnObjects(bool spawningCurrency, bool spawningFlyingEnemy, bool spawningWallEnemy, int flyingEnmIndex, int wallEnmIndex)
    {
        int spawnDir = 1;
        if (flipped)
        {
            spawnDir = -1;
        }
        if (spawningWallEnemy)
        {
            Debug.Log("Spawing wall enemy! Flipped: " + flipped +" . Spawndir: " + spawnDir);
        }

        if (spawningCurrency && coinSpawnPos.Count>0)
        {
            foreach (Transform _point in coinSpawnPos)
            {
                // A fixed progress of 999 is passed in place of the current progress.
                Singleton<SpawnManager>.Instance.spawnPool.currencyPool.spawnRandomGo(_point.position, Vector2.one, 999f);
                if (exclusiveSpawns)
                {
                    hasSpawnedSpawnables = true;
                }
            }
        }
        foreach (Transform _point in enemySpawnPos)
        {
            if (spawningFlyingEnemy)
            {
                Singleton<SpawnManager>.Instance.spawnPool.flyingEnemyPool.spawnSpecificGO(_point.position, _point.rotation, new Vector2(spawnDir, 1f), 999f,flyingEnmIndex);
                if (exclusiveSpawns)
                {
                    hasSpawnedSpawnables = true;
                }
            }
        }
        foreach (Transform _point in enemyWallSpawnPos)
        {
            if (spawningWallEnemy)
            {

                Singleton<SpawnManager>.Instance.spawnPool.wallEnemyPool.spawnSpecificGO(_point.position, _point.rotation, new Vector2(spawnDir, 1f), 999f, wallEnmIndex);
                if (exclusiveSpawns)
                {
                    hasSpawnedSpawnables = true;
                }
            }
        }
    }

    public void flip()
    {
        Debug.Log("FLIP THAT SHIT");
        // Mirrors the piece through a negative x scale. This lasts only until the next OnEnable.
        gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        flipped = true;
    }

    // Update is called once per frame
    void Update()
    {
        // With the piece at y = 20, it deactivates once the player drops below 15, and it becomes
        // free in the pool again.
        if(player.transform.position.y < gameObject.transform.position.y - 5f)
        {
            gameObject.SetActive(false);

        }
    }
}
