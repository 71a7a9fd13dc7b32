/*
 * A timed explosive that starts its countdown when enabled. Once countdownTimer seconds have
 * passed it enables its trigger and swaps the bomb sprite for explosion visuals, then destroys
 * itself 0.4 s later. Any collider tagged EnemyMelee that enters the trigger during that window is
 * handed to Player's killingEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour {

    private float timer;
    public float countdownTimer = 0.4f;
    private bool exploded;

    public CircleCollider2D trigger;
    public GameObject explosionEffect;
    public GameObject explosionSprite;
    public SpriteRenderer bombSprite;


    /// <summary>
    /// Holds the pending destroy coroutine so reset can cancel it.
    /// </summary>
    private Coroutine cor;

	// Use this for initialization
	void OnEnable () {
        reset();
	}
	
	// Update is called once per frame
	void Update () {
		// With the default 0.4, the timer drops by each frame's deltaTime and Explode runs on the
		// first frame it reaches zero or below.
		if(timer>0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            // The exploded flag keeps Explode from running again on every later frame.
            if(!exploded)
                Explode();
        }
	}

    private void Explode()
    {
        trigger.enabled = true;
        exploded = true;
        explodeVisuals(true);
        cor = StartCoroutine(disableCountdown(0.4f));
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Debug.Log("Trigger entered bomb of type: " + col.tag);
        if(col.tag =="EnemyMelee")
        {
            Singleton<Player>.Instance.killingEnemy(col.GetComponent<Enemy>(), true);
        }

    }

    private void reset()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }

        exploded = false;
        timer = countdownTimer;
        // The trigger stays off until Explode, so enemies can only be killed during the blast.
        trigger.enabled = false;
        explodeVisuals(false);
    }

    private void explodeVisuals(bool b)
    {
        bombSprite.enabled = !b;
        explosionEffect.SetActive(b);
        explosionSprite.SetActive(b);
    }

    IEnumerator disableCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);

    }
}
