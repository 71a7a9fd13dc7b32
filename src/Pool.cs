/*
 * Keeps a fixed set of pre-built, inactive tower sections and hands them out by activating,
 * positioning and sometimes mirroring one. Start builds the pool once. spawnRandomGo picks a
 * section from a difficulty curve and a running left/right balance, while the spawnSpecificGo
 * overloads pick one by name or by prefab index and add a copy when none is free. Each spawn
 * places the section and activates it before the section places its own coins and enemies.
 * despawnAll deactivates every section and clears the three object pools.
 */
using System;
using System.Collections.Generic;
using Dallevex.Generic;
using UnityEngine;
using System.Linq;






public class Pool : MonoBehaviour
{
    /// <summary>
    /// Prefabs the pool is built from. The integer overloads of spawnSpecificGo index into this
    /// list, so its order matters.
    /// </summary>
    public List<Section> gosToSpawn; //Derived from Section
    public int eachTowerAmount;
    /// <summary>
    /// Every created copy. A copy is free while its GameObject is inactive, and Section deactivates
    /// itself once the player is more than 5 units below it.
    /// </summary>
    public List<Section> instantiatedGos;

    //#################MORE Spawnpools!!!!!!!!!!!!!!!!!!!
    public spawnPoolForObjects flyingEnemyPool;
    public spawnPoolForObjects wallEnemyPool;
    public spawnPoolForObjects currencyPool;

    /// <summary>
    /// Running sum of the balance values of spawned sections, negated for mirrored ones. Its sign
    /// decides which way the next pick leans.
    /// </summary>
    private float spawnBalance;



    // Use this for initialization
    void Start()
    {
        int _allowedSpawnAmount = eachTowerAmount;

        foreach (Section _go in gosToSpawn)
        {
            _allowedSpawnAmount = 1;
            if (_go.type == Section.sectionType.spawnable)
            {
                // For example, eachTowerAmount 3 and poolAmount 5 give 15 copies. Story sections
                // and any other type get a single copy.
                _allowedSpawnAmount = eachTowerAmount * _go.poolAmount;
            }
            else if (_go.type == Section.sectionType.story)
            {
                _allowedSpawnAmount = 1;
            }



            for (int _i = 0; _i < _allowedSpawnAmount; _i++)
            {
                var _section = Instantiate(_go, Vector3.zero, Quaternion.identity);
                _section.transform.parent = gameObject.transform; // For organization in the Hierarchy Panel
                _section.gameObject.SetActive(false);
                instantiatedGos.Add(_section);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }







    public Section spawnRandomGo(Vector2 pos, float progress, int spawnedSections)
    {

        // A random value scaled by a logistic curve of progress. At progress 110 the factor is
        // 0.5, so difficulty falls in [0, 0.9). Near progress 0 the factor is about 0.036, so
        // difficulty stays under about 0.064. Far above 110 it nears 1.8. Only sections whose
        // spawnCurveValue is below this roll qualify.
        float spawnDifficulty = UnityEngine.Random.Range(0f,1.8f)*1f/(1f+Mathf.Exp(-0.03f*(progress-110f)));
        int sign = 1;


        Section res;
        if (spawnBalance < 0)
        {
            // The roll can exceed 0.6 only when the imbalance is above 0.6, and it passes more
            // often as the imbalance grows. At -1.2 it passes half the time, which limits the pick
            // to positive-balance or flippable sections.
            if (UnityEngine.Random.Range(0f, UnityEngine.Mathf.Abs(spawnBalance)) > 0.6f) //non Deterministic
            {
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && ((x.balance > 0f || x.flippable) && spawnDifficulty > x.spawnCurveValue && x.type == Section.sectionType.spawnable && progress >= x.progressRec)).ToList().GetRandom();
            }
            else
            {
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (spawnDifficulty > x.spawnCurveValue && x.type == Section.sectionType.spawnable && progress >= x.progressRec)).ToList().GetRandom();
            }
        }
        else if (spawnBalance > 0)
        {
            if (UnityEngine.Random.Range(0f, UnityEngine.Mathf.Abs(spawnBalance)) > 0.6f) //non Deterministic
            {
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && ((x.balance < 0f || x.flippable) && spawnDifficulty > x.spawnCurveValue && x.type == Section.sectionType.spawnable && progress >= x.progressRec)).ToList().GetRandom();
                // A section whose balance is already negative is taken as it is.
                if (res.balance >= 0f)
                {
                    // Activated before flipping because Section.OnEnable resets the scale and
                    // the flipped flag, so a flip done while the copy is inactive would be undone
                    // when it is enabled.
                    res.gameObject.SetActive(true);
                    res.flip();
                    // A mirrored section adds its balance negated. A flippable section with balance
                    // 1.5, taken at spawnBalance 2, leaves 0.5.
                    sign = -1;
                }
            }
            else
            {
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (spawnDifficulty > x.spawnCurveValue && x.type == Section.sectionType.spawnable && progress >= x.progressRec)).ToList().GetRandom();
            }
        }
        else
        {
            res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (spawnDifficulty > x.spawnCurveValue && x.type == Section.sectionType.spawnable && progress >= x.progressRec)).ToList().GetRandom();
        }




        spawnBalance += res.balance * sign;
        res.transform.position = pos; // should be at Right spot by this point
        // Activation comes before spawnObjects so that OnEnable has already cleared the section's
        // spawn flags. On a copy that is already active this call does nothing.
        res.gameObject.SetActive(true);

        //function for objects to be spawned at the respective object
        res.spawnObjects(progress,spawnedSections);

        return res;
    }






    public Section spawnSpecificGo(string goName, Vector2 pos)
    {

        Section res;
        try
        {
            // Takes any free copy whose name contains goName. This overload never changes
            // spawnBalance and never places coins or enemies.
            res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (x.gameObject.name.Contains(goName))).ToList().GetRandom();
        }
        catch
        {
            Debug.LogError("SPAWNED RANDOM INSTEAD OF " + goName + ". FIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIX");
            res = Instantiate(gosToSpawn.Where(x => (x.gameObject.name.Contains(goName))).First(), Vector3.zero, Quaternion.identity);
            res.transform.parent = gameObject.transform; // For organization in the Hierarchy Panel
            res.gameObject.SetActive(false);
            instantiatedGos.Add(res);
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                res.gameObject.SetActive(true);
                res.flip();
            }
        }
        res.transform.position =  pos; // should be at Right spot by this point
        res.gameObject.SetActive(true);

        return res;
    }



    public Section spawnSpecificGo(int goNumber, Vector2 pos, float progress)
    {

        int sign = 1;

        Section res;
        try
        {
            // Mirrors when the running balance is positive, like the random spawn but without the
            // probability roll.
            if (spawnBalance <= 0)
            {
                // Instantiate names copies after the prefab plus "(Clone)", so this matches copies
                // of exactly that prefab. First throws when none is free, which sends control to
                // the catch, where a new copy is added to the pool.
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (x.gameObject.name == gosToSpawn[goNumber].name + "(Clone)")).ToList().First();
            }
            else
            {
                res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (x.gameObject.name == gosToSpawn[goNumber].name + "(Clone)")).ToList().First();
                res.gameObject.SetActive(true);
                res.flip();
                sign = -1;
            }



        }
        catch
        {
            Debug.LogError("SPAWNED RANDOM INSTEAD OF " + goNumber + ". FIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIX");
            res = Instantiate(gosToSpawn[goNumber], Vector3.zero, Quaternion.identity);
            res.transform.parent = gameObject.transform; // For organization in the Hierarchy Panel
            res.gameObject.SetActive(false);
            instantiatedGos.Add(res);
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                res.gameObject.SetActive(true);
                res.flip();
                sign = -1;
            }
        }

        spawnBalance += res.balance * sign;
        res.transform.position = pos; // should be at Right spot by this point
        res.gameObject.SetActive(true);
        // Passing 10000 as the section count satisfies the enemy gate for any
        // enemySpawnProgressRec up to that number.
        res.spawnObjects(progress,10000);

        return res;
    }




    /// <summary>
    /// A fully determined spawn. The caller decides the mirroring and which coins and enemies
    /// appear, and spawnBalance is left unchanged.
    /// </summary>
    public Section spawnSpecificGo(int goNumber, Vector2 pos, float progress, bool flipped, bool spawningCurrency, bool spawningFlyingEnemy, bool spawningWallEnemy, int flyingEnmIndex, int wallEnmIndex)
    {
        Section res;
        try
        {
           
            res = instantiatedGos.Where(x => !x.gameObject.activeSelf && (x.gameObject.name == gosToSpawn[goNumber].name + "(Clone)")).ToList().First();
            if (flipped)
            {
                res.gameObject.SetActive(true);
                res.flip();
            }



        }
        catch
        {
            Debug.LogError("SPAWNED RANDOM INSTEAD OF " + goNumber + ". FIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIX");
            res = Instantiate(gosToSpawn[goNumber], Vector3.zero, Quaternion.identity);
            res.transform.parent = gameObject.transform; // For organization in the Hierarchy Panel
            res.gameObject.SetActive(false);
            instantiatedGos.Add(res);
            if (flipped)
            {
                res.gameObject.SetActive(true);
                res.flip();
            }
        }

        res.transform.position = pos; // should be at Right spot by this point
        res.gameObject.SetActive(true);
        res.spawnObjects(spawningCurrency, spawningFlyingEnemy, spawningWallEnemy,flyingEnmIndex , wallEnmIndex);

        return res;
    }










    public void despawnAll()
    {
        foreach(Section _go in instantiatedGos)
        {
            // Deactivating a section makes it free for the spawn searches again.
            _go.gameObject.SetActive(false);
        }

        // After the sections, each object pool is asked to despawn its items too.
        flyingEnemyPool.despawnAll();
        wallEnemyPool.despawnAll();
        currencyPool.despawnAll();

    }


}
