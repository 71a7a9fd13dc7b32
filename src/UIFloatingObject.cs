/*
 * Makes a UI element bob after a short delay. Each frame a sine-based step is added to its
 * anchored position, so it sways around where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UIFloatingObject : MonoBehaviour
{
	private bool isReady;
	public float floatStrength = 2f;
	public float floatSpeed = 5f;
	public float floatDelay = 0.32f; // little time before boucning
	public bool canFloat = true;

	private Vector2 floatPos;
	public Vector2 startPos;

	private float offset;

	private RectTransform rect;

	void Awake()
	{
		rect = GetComponent<RectTransform>();
		startPos = rect.anchoredPosition;
	}

	void OnEnable()
	{
		// A random phase per enable keeps several floating elements from moving in step.
		offset = Random.Range(0.01f, 3.0f);
		rect.anchoredPosition = startPos;
		isReady = false;
		StartCoroutine(activationCountdown(floatDelay));
	}

	// small delay
	IEnumerator activationCountdown(float time)
	{
		yield return new WaitForSeconds(time+0.03f);
		isReady = true;
	}

	void Update()
	{
		if (isReady && canFloat)
		{
			// At 60 fps, deltaTime*60 is 1, so with floatStrength 2 each step is at most 0.2 units
			// on each axis. The 1.5 phase gap between x and y traces a loop rather than a line.
			floatPos = rect.anchoredPosition +
			           new Vector2(Mathf.Sin(Time.time * floatSpeed + (offset)) * (floatStrength * 0.1f),
				           		   Mathf.Sin((Time.time * floatSpeed) + 1.5f + (offset)) * (floatStrength * 0.1f)) * Time.deltaTime * 60;

			rect.anchoredPosition = floatPos;
		}
	}
}
