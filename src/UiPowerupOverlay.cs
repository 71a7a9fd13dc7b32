/*
 * Counts a duration down in seconds on screen and deactivates itself when it runs out.
 */
using UnityEngine;

public class UiPowerupOverlay : MonoBehaviour
{
	public UnityEngine.UI.Text CountdownText;

	private float countDown;

	public void setText(int i)
	{
		countDown = i;
	}
	private void Update()
	{
		// The text is written before decrementing and is rounded, so 0.4 s remaining displays
		// "0s".
		CountdownText.text = Mathf.RoundToInt(countDown) + "s";
		if (countDown >0)
		{
			countDown -= Time.deltaTime;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
