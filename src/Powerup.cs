/*
 * Marks a collectable as one of six powerup kinds with a spawn weight, and hands pickup to the
 * CollectableCurrency on the same object.
 */
using UnityEngine;
[RequireComponent(typeof(CollectableCurrency))]
public class Powerup : MonoBehaviour
{
    public enum powerUpType{heart,invincible,doubleScore,doubleCoins,autoAttack,electrifying}
    public powerUpType type;
    public bool isUnlockedAsStandard = false;
    public CollectableCurrency cc;
    [Range(1,10)]
    public int spawnChance = 5;
    // Start is called before the first frame update
    void Start()
    {
        cc = GetComponent<CollectableCurrency>();
        // Zeroing the currency value means picking up a powerup adds no currency through cc.
        cc.value = 0;
    }

    void OnEnable()
    {
       
    }
    public void onPickup(){
        cc.onPickup();
    }
}
