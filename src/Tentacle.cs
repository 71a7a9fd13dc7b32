/*
 * Makes a tentacle appear after a random delay once the player is vertically close. Appearing
 * plays an animation, shows smoke and plays a sound. Setting reset replays the animation and
 * schedules a new appearance.
 */
using System.Collections;
using UnityEngine;

public class Tentacle : MonoBehaviour
{
	public Vector2 minMaxTime = Vector2.zero;
	public Animator anim;
	public ParticleSystem appearSmoke;
	public bool reset;
	public bool isActive;

	void OnEnable()
	{
		isActive = false;
		appearSmoke.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{
		if (reset)
		{
			anim.SetTrigger("Reset");
			isActive = false;
			StartCoroutine(appearAfterSeconds(0.05f));
			reset = false;
		}

		if (!isActive)
		{
			// Check the distance to player
			float yDiff = Mathf.Abs(transform.position.y - Singleton<Player>.Instance.transform.position.y);
			// For example, a tentacle at y 10 reacts once the player is between y 7 and 13.
			if (yDiff < 3) 
			{
				StartCoroutine(appearAfterSeconds(Random.Range(minMaxTime.x, minMaxTime.y)));
			}
		}
	}

	public IEnumerator appearAfterSeconds(float time)
	{
		// This runs as soon as StartCoroutine is called, so Update does not start a second timer
		// on the next frame.
		isActive = true;
		yield return new WaitForSeconds(time);

		Appear();
	}

	private void Appear()
	{
		anim.SetBool("Appeared", true);
		appearSmoke.gameObject.SetActive(true);
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.SoundType.Appear);
	}
}
