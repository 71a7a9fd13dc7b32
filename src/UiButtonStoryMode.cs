/*
 * Shows the current chapter number from the main manager on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonStoryMode : MonoBehaviour {

	public Text chapterText;

	void OnEnable()
	{
		chapterText.text = "Chapter " + Singleton <MainManager>.Instance.getCurrentChapter();
	}
}
