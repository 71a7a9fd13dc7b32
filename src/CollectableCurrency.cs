/*
 * A reusable pickup whose OnEnable restores its value, scale and visuals. Update can pulse its
 * width and tint, float it around its start position, and pull it toward the player once they come
 * close. The double-coins powerup widens the pull radius. onPickup plays particles and a DOTween
 * shrink, then deactivates the object after deathCountdownTime so it can be enabled again.
 * Touching the player through a physics collision zeroes value until the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CollectableCurrency : MonoBehaviour {

    public int value = 1;
    
    public ParticleSystem pickupParticles;
    public GameObject pickupSprite;

    public GameObject hideOnPickup;

    /// <summary>
    /// Captured once in Awake so OnEnable can restore a value that a collision set to zero.
    /// </summary>
    int originalValue;

    SpriteRenderer sprite;
    public bool turning;
    public bool floating;

    /// <summary>
    /// Starts at 0 on each enable and becomes 0.4 once the player pulls the coin. After that the
    /// coin keeps following from slightly further away.
    /// </summary>
    float extendedFollowRange;
    public float floatStrength = 2;

    Vector3 startPos;
    public bool hasBeenPickedUp;

    float randomOffset;

    public float deathCountdownTime = 0.3f;

    Vector3 startScale;
    public bool scaleToMinimum = true;
    public bool willFollowPlayer = true;

    /// <summary>
    /// Direction of the width pulse: -1 shrinks and 1 grows.
    /// </summary>
    int scaleTurning=-1;

    Vector2 floatPosition;

    void Awake()
    {
        originalValue = value;
    }

    void OnEnable () {
        hasBeenPickedUp = false;
        sprite = gameObject.GetComponent<SpriteRenderer>();
        pickupSprite.SetActive(false);

        if (hideOnPickup != null)
        {
            hideOnPickup.SetActive(true);
        }

        sprite.enabled = true;
        pickupParticles.gameObject.SetActive(false);
        pickupParticles.Stop();
        startPos = transform.localPosition;
        // A random phase offset so nearby coins don't float in step.
        randomOffset = Random.Range(0f, 3f);

        extendedFollowRange = 0;
        transform.localScale = Vector3.one;

        value = originalValue;
	}

    void Start()
    {
        sprite = gameObject.GetComponent<SpriteRenderer>();
        // Start runs after the first OnEnable has set the scale to one, so startScale is (1,1,1).
        // It becomes the upper bound of the pulse.
        startScale = transform.localScale;
    }

    void Update()
    {

        if (turning)
        {
            // Width shrinks at 2 units/s until it drops below 0.25, then grows back until it
            // passes startScale.x. The grey tint is x + 0.5, so the coin darkens as it narrows.
            if (transform.localScale.x > startScale.x)
            {
                scaleTurning = -1;
            }else if (transform.localScale.x < 0.25f)
            {
                scaleTurning = 1;
            }

            transform.localScale +=new Vector3(Time.deltaTime * scaleTurning * 2, 0, 0);
            sprite.color = new Color(transform.localScale.x+0.5f, transform.localScale.x + 0.5f, transform.localScale.x + 0.5f);
        }

        if (floating)
        {
            // The y wave is 1.5 radians ahead of the x wave, so the coin traces a loop of size
            // floatStrength around startPos.
            floatPosition = (Vector2)startPos + new Vector2(Mathf.Sin(Time.time * 5 + randomOffset)*floatStrength, Mathf.Sin(Time.time * 5 + 1.5f + randomOffset) * floatStrength);
            transform.localPosition = floatPosition;
        }

        float dist = Mathf.Abs((Singleton<Player>.Instance.transform.position - transform.position).magnitude);

        // The pull radius is 0.42 normally, or 1.45 with the double-coins powerup, each plus
        // extendedFollowRange.
        if ((dist < 0.42f + extendedFollowRange) || (Singleton<Player>.Instance.hasDoubleCoinsPowerup() && dist < 1.45f+extendedFollowRange))
        {
            if (willFollowPlayer)
            {
                extendedFollowRange = 0.4f;

                float bonusMultiplier = Singleton<Player>.Instance.powerupObjectDoubleCoins ? 3 : 1;

                // The step grows as the coin gets closer, and the 0.05 keeps the division finite
                // at zero distance. With range 0.4, dist 0.5 and no bonus: 0.015 × 0.76 / 0.55 ≈
                // 0.021 per frame. powerupObjectDoubleCoins triples it.
                transform.position = Vector3.MoveTowards(transform.position, Singleton<Player>.Instance.transform.position, .015f * (0.7f + extendedFollowRange * 0.15f)/(dist+0.05f) * bonusMultiplier);
            }
        }
    }

    public void onPickup()
    {
        hasBeenPickedUp = true;
        pickupParticles.gameObject.SetActive(true);
        pickupSprite.SetActive(true);
        if (hideOnPickup != null)
        {
            hideOnPickup.SetActive(false);
        }
        sprite.enabled = false;
        pickupParticles.Play();

        // Both coroutines wait the same time, so the pickup sprite and the object go away
        // together.
        StartCoroutine(pickupSpriteCountdown(deathCountdownTime));
        StartCoroutine(deathCountdown(deathCountdownTime));

        // With the default 0.3 s countdown, the object is deactivated before the 1 s shrink of the
        // other branch can finish.
        if (scaleToMinimum)
        {
            transform.DOPunchScale(new Vector3(1, 1, 1), 0.05f, 1, 0.1f);
            transform.DOScale(0, 0.3f);
        }
        else
        {
            transform.DOPunchScale(new Vector3(2, 2, 2), 0.05f, 1, 0.5f);
            transform.DOScale(0, 1);
        }
    }

    public IEnumerator pickupSpriteCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        pickupSprite.SetActive(false);
    }

    public IEnumerator deathCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Player")
        {
            value = 0;
        }
    }
}
