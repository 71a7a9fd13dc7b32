/*
 * Walks the player sprite along the overworld's x axis toward a target position, slowing as it
 * nears it, and feeds the animator its speed and running state. MoveToWorld sets the target from
 * OverworldManager's summed distance to a section index plus offsets; enterOverworld first
 * teleports there. While inactive, the player is held at its start position. enterLevel works only
 * when stationary: it sets busy for two seconds, which freezes movement, and then lets the player
 * walk 0.5 further.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverworldPlayer : MonoBehaviour {

    public Vector2 startPos;
    public float xOffset;
    public int snappedToWorld;

    private float targetPosition;
    private SpriteRenderer sprite;
    private bool isMoving;
    public bool busy;
    private float goalPos;
    private OverworldSection currentOS;
    /// <summary>
    /// Starts as inactive, the enum's zero value, until MoveToWorld runs.
    /// </summary>
    private State OSPlayerState;
    private Animator spriteAnimator;
    private float currentX;
    private float speed;

    public enum State {
        inactive,
        active
    }

    // Use this for initialization
    void Start () {
        startPos = transform.position;
        sprite = GetComponent<SpriteRenderer>();
        targetPosition = Singleton<OverworldManager>.Instance.sectionStep;
        spriteAnimator = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
        // Reset every frame, so the animator gets zero while inactive or busy.
        speed = 0;
        if(OSPlayerState == State.active)
        {
            if (busy == false)
            {
                // Eased speed: a gap of 2 units gives (2/4 + 0.2) = 0.7 units per second, scaled
                // by deltaTime.
                speed = Time.deltaTime * (Mathf.Abs(targetPosition - currentX) / 4 + 0.2f);
                currentX = transform.position.x;
                // The 0.03 dead zone on either side stops back-and-forth jitter around the target.
                if (targetPosition - currentX > 0.03f)
                {
                    transform.position += new Vector3(speed, 0, 0);
                    isMoving = true;
                    sprite.flipX = false;
                }
                else
                {
                    if (targetPosition - currentX < -0.03f)
                    {
                        transform.position -= new Vector3(speed, 0, 0);
                        isMoving = true;
                        sprite.flipX = true;
                    }
                    else
                    {
                        sprite.flipX = false;
                        isMoving = false;
                    }
                }
            }
        }
        else
        {
            // The Vector2 start position becomes a Vector3 with z set to zero.
            if (new Vector2(transform.position.x, transform.position.y) != startPos) transform.position = startPos;
        }

        spriteAnimator.SetFloat("runningSpeed", speed);
        spriteAnimator.SetBool("isRunning", isMoving);
    }

    public void backToMain()
    {
        OSPlayerState = State.inactive;
    }

    public void enterOverworld(int index)
    {
        // Placed at the section without its playerOffset, so MoveToWorld then walks the player
        // that extra distance.
        transform.position = startPos + new Vector2(Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(index)+xOffset, 0);
        MoveToWorld(index);
    }

    public void MoveToWorld(int index)
    {
        OSPlayerState = State.active;
        currentOS = Singleton<OverworldManager>.Instance.getSectionFromIndex(index);
        targetPosition = Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(index) + xOffset+currentOS.playerOffset;
        snappedToWorld = index;
    }

    public void enterLevel()
    {
        if (isMoving == false)
        {
            busy = true;
            StartCoroutine(busyForTime(2));
            // The target is 0.5 past the section's base position and ignores playerOffset.
            targetPosition = Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(snappedToWorld)+xOffset+0.5f;
        }
    }

    IEnumerator busyForTime(float time)
    {
        // Stays true for the given seconds; Update skips all movement during that time.
        busy = true;
        yield return new WaitForSeconds(time);
        busy = false;
    }

}
