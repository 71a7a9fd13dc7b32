/*
 * Drives a homing projectile that waits until the player has fallen past it. It then chases the
 * player at slightly more than the player's falling speed and can hit only after 0.9 seconds. On
 * contact it shows a hit effect and then deactivates its spawn parent. It registers with
 * PauseManager so that chasing stops while paused. OnEnable resets position, flags and visuals so
 * the object can be enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBullet : MonoBehaviour, IPausable
{
    Player player;
    SpriteRenderer spriteRenderer;

    public SpriteRenderer hitEffects;
    public GameObject followingEffects;
    public SpriteRenderer sprite;
    public spawnableObject spawnParent;
    public Collider2D trigger;

    bool following;
    bool hasStoppedFollowing;
    bool paused;

    [Range(0, 0.02f)]
    public float speed = 0.05f;
    public float followDistance = 1.5f;

    public float aliveTimer;
    /// <summary>
    /// Stays zero until Start runs, so the first OnEnable, which comes before Start, leaves the
    /// position as placed.
    /// </summary>
    Vector2 startPos = Vector2.zero;

    Coroutine disableCor;

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        player = Singleton<Player>.Instance;
        startPos = transform.localPosition;

        Singleton<PauseManager>.Instance.AddToPause(this);
    }

    private void OnEnable()
    {
        if (startPos != Vector2.zero)
        {
            transform.localPosition = startPos;
        }

        following = false;
        hasStoppedFollowing = false;
        aliveTimer = 0;

        hitEffects.gameObject.SetActive(false);
        hitEffects.enabled = false;

        followingEffects.gameObject.SetActive(true);

        trigger.enabled = false;
        sprite.enabled = true;

        // Stops a pending disableCountdown so a re-enabled bullet is not switched off by the
        // previous hit.
        if (disableCor != null)
            StopCoroutine(disableCor);
    }

    public void OnPause()
    {
        paused = true;
    }

    public void OnResume()
    {
        paused = false;
    }

    void Update()
    {
        // This check also runs while paused, so following can begin during a pause even though
        // movement waits.
        if (!following)
        {
            // The player must be more than 0.15 below the bullet.
            if (player.transform.position.y - transform.position.y < -0.15f)
            {
                startFollowing();
            }
        }

        if(!paused)
        {
            // Chasing continues while the player is less than followDistance below, alive, and not
            // yet hit.
            if (player.transform.position.y - transform.position.y > -followDistance
                && player.state == Player.playerState.Alive && following && !hasStoppedFollowing)
            {
                aliveTimer += Time.deltaTime;

                // The 0.9-second delay keeps the bullet from hitting the instant it starts
                // chasing.
                if(aliveTimer > 0.9f && !trigger.enabled)
                {
                    trigger.enabled = true;
                }
                // The 1.01 factor lets the bullet gain slowly on a player falling at fallingSpeed.
                transform.position = Vector2.MoveTowards(transform.position, player.transform.position, player.fallingSpeed * Time.deltaTime * 1.01f);
            }

            // Once the player is more than 2 units below, the whole spawn is deactivated.
            if (player.transform.position.y < transform.position.y - 2)
            {
                spawnParent.gameObject.SetActive(false);
            }
            if (spriteRenderer != null)
            {
                spriteRenderer.flipX = player.transform.position.x - transform.position.x > 0;
            }
        }
    }

    void startFollowing(){
        aliveTimer = 0;
        following = true;

        Singleton<AudioManager>.Instance.PlaySound(17);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && following)
        {
            OnHit();
        }
    }

    /// <summary>
    /// Stay also reports a hit, and OnHit switches the trigger off, so contact is handled only
    /// once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Player" && following)
        {
            OnHit();
        }
    }

    void OnHit()
    {
        Debug.Log("BULLET -> HIT");

        sprite.enabled = false;
        trigger.enabled = false;

        hitEffects.gameObject.SetActive(true);
        hitEffects.enabled = true;

        followingEffects.gameObject.SetActive(false);

        disableCor = StartCoroutine(disableCountdown(0.3f));

        hasStoppedFollowing = true;

        Singleton<AudioManager>.Instance.PlaySound(17);

    }

    IEnumerator disableCountdown(float time)
    {
        // With time 0.3, the hit sprite hides after 0.03 s and the parent is deactivated 0.27 s
        // later.
        yield return new WaitForSeconds(10 * time / 100);

        hitEffects.enabled = false;

        yield return new WaitForSeconds(90 * time / 100);
        spawnParent.gameObject.SetActive(false);

    }
}
