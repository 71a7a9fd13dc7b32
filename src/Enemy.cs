/*
 * An enemy in a pooled piece of the tower. It takes the damage the player deals, goes back to its
 * pool when it dies and leaves a death effect behind, attacks the player who touches it, and while
 * the player is near it offers itself to the player's lightning.
 */
using UnityEngine;

public class Enemy : MonoBehaviour, IPausable
{
    public int killValueLevel = 1;
    public int health = 100;
    public float lightningRange = 1f;
    public Animator anim;
    public GameObject deathEffect;

    public bool paused;
    public bool hasBeenAttacked;

    private int currentHealth;

    void Start()
    {
        Singleton<PauseManager>.Instance.AddToPause(this);
    }

    void OnEnable()
    {
        currentHealth = health;
        hasBeenAttacked = false;
    }

    void Update()
    {
        if (!paused && Vector2.Distance(transform.position, Singleton<Player>.Instance.transform.position) < lightningRange)
        {
            Singleton<Player>.Instance.lightningAttackTriggered(this);
        }
    }

    public void OnPause()
    {
        paused = true;
    }

    public void OnResume()
    {
        paused = false;
    }

    public void Attack()
    {
        if (anim != null)
        {
            anim.SetTrigger("Attack");
        }
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Hit);
    }

    //true when the damage kills it
    public bool attacked(int damage)
    {
        hasBeenAttacked = true;
        currentHealth -= damage;
        return currentHealth <= 0;
    }

    public GameObject death()
    {
        GameObject effect = Instantiate(deathEffect, transform.position, Quaternion.identity);
        spawnableObject pooled = GetComponentInParent<spawnableObject>();
        if (pooled != null)
        {
            pooled.gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
        return effect;
    }
}
