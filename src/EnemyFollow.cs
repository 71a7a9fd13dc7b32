/*
 * Moves an enemy toward the player while it is within followDistance and the player is alive.
 * Otherwise it moves back toward a point just above where it was enabled. All movement and sprite
 * flipping are skipped while its Enemy reports paused.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyFollow : MonoBehaviour {
    Player player;
    SpriteRenderer spriteRenderer;
    Enemy enemyController;

    [Range(0, 0.02f)]
    public float speed = 0.05f;
    public float followDistance = 1.5f;

    public int creatureSound;
    bool hasFollowed;

    Vector2 startPos = Vector2.one;

    // Use this for initialization
    void Start () {
        enemyController = GetComponent<Enemy>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        player = Singleton<Player>.Instance;
    }

    private void OnEnable()
    {
        // The world position at enable time is the home point that the enemy returns toward.
        startPos = transform.position;
        hasFollowed = false;
    }

    void Update () {
        if (!enemyController.paused)
        {
            if (Vector2.Distance(player.transform.position, transform.position) < followDistance && player.state == Player.playerState.Alive)
            {
                // Speed is per frame at 60 fps; 0.01 moves 0.6 units per second.
                transform.position = Vector2.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime * 60);

                // The creature sound plays only once per enabling, and 0 means no sound.
                if (!hasFollowed && creatureSound != 0)
                {
                    Singleton<AudioManager>.Instance.PlaySound(creatureSound);
                }
                hasFollowed = true;

            }
            else if ((Vector2)transform.position != startPos)
            {
                // The return target is 0.3 above the saved home point.
                transform.position = Vector2.MoveTowards(transform.position, startPos + new Vector2(0, 0.3f), speed * Time.deltaTime * 60);
            }

            if (spriteRenderer != null)
            {
                // Flips the sprite to face the player horizontally.
                spriteRenderer.flipX = player.transform.position.x - transform.position.x > 0;
            }
        }
    }
}
