/*
 * One of a Pool's object pools: flying enemies, wall enemies, or coins with powerups. Start builds
 * poolAmount copies of each prefab, as Pool does for pieces. A spawn takes a free copy of the
 * prefab, places, turns and scales it, then activates it; a new copy is added when none is free.
 * The random spawn picks among the prefabs whose progress range fits, leaving out powerups the
 * player may not find yet, weighted by each powerup's spawnChance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class spawnPoolForObjects : MonoBehaviour
{
    public List<spawnableObject> gosToSpawn = new List<spawnableObject>();
    public int poolAmount = 5;
    public List<spawnableObject> instantiatedGos = new List<spawnableObject>();

    /// <summary>
    /// The pick weight of a prefab that is no powerup; a powerup weighs its spawnChance.
    /// </summary>
    public int standardSpawnWeight = 100;

    void Start()
    {
        foreach (spawnableObject prefab in gosToSpawn)
        {
            for (int i = 0; i < poolAmount; i++)
            {
                addCopy(prefab);
            }
        }
    }

    spawnableObject addCopy(spawnableObject prefab)
    {
        spawnableObject copy = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        copy.transform.parent = transform;
        copy.gameObject.SetActive(false);
        instantiatedGos.Add(copy);
        return copy;
    }

    public void spawnRandomGo(Vector2 pos, Vector2 scale, float progress)
    {
        List<int> fitting = Enumerable.Range(0, gosToSpawn.Count).Where(i => fits(gosToSpawn[i], progress) && mayAppear(gosToSpawn[i])).ToList();
        int roll = Random.Range(0, fitting.Sum(i => weight(gosToSpawn[i])));
        foreach (int i in fitting)
        {
            roll -= weight(gosToSpawn[i]);
            if (roll < 0)
            {
                spawn(i, pos, Quaternion.identity, scale);
                return;
            }
        }
    }

    public void spawnSpecificGO(Vector3 pos, Quaternion rotation, Vector2 scale, float progress, int index)
    {
        spawn(index, pos, rotation, scale);
    }

    public void despawnAll()
    {
        foreach (spawnableObject o in instantiatedGos)
        {
            o.gameObject.SetActive(false);
        }
    }

    void spawn(int index, Vector3 pos, Quaternion rotation, Vector2 scale)
    {
        string copyName = gosToSpawn[index].name + "(Clone)";
        spawnableObject res = instantiatedGos.FirstOrDefault(x => !x.gameObject.activeSelf && x.gameObject.name == copyName);
        if (res == null)
        {
            res = addCopy(gosToSpawn[index]);
        }
        // Placed before activation, since the objects take their start position in OnEnable.
        res.transform.position = pos;
        res.transform.rotation = rotation;
        res.transform.localScale = new Vector3(scale.x, scale.y, 1f);
        res.gameObject.SetActive(true);
    }

    //a roof of 0 means no roof
    bool fits(spawnableObject o, float progress)
    {
        return progress >= o.progressReq && (o.progressRoof <= 0 || progress <= o.progressRoof);
    }

    //a powerup appears when it is unlocked as standard or the player owns its unlock
    bool mayAppear(spawnableObject o)
    {
        Powerup powerup = o.GetComponent<Powerup>();
        if (powerup == null || powerup.isUnlockedAsStandard)
        {
            return true;
        }
        UnlockManager unlocks = Singleton<UnlockManager>.Instance;
        return unlocks.unlocks.Any(u => u.isPowerup && u.powerupID == (int)powerup.type && unlocks.isUnlocked(u.id));
    }

    int weight(spawnableObject o)
    {
        Powerup powerup = o.GetComponent<Powerup>();
        return powerup == null ? standardSpawnWeight : powerup.spawnChance;
    }
}
