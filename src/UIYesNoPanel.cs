/*
 * Wires a dialog's yes and no buttons to caller actions and passes title and text to the UiPanel
 * on the same object. Every enable resets it to placeholder text with a no button that only
 * closes, so callers must call Initialize after activating it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIYesNoPanel : MonoBehaviour
{
	public Button yesBtn;
	public Button noBtn;

	UiPanel panel;

	void Awake()
	{
		panel = GetComponent<UiPanel>();
	}

	void OnEnable()
	{
		Initialize("Title", "Info should be here.");
	}

	public void Initialize(Action yesFunction, Action noFunction, string title, string info)
	{
		// RemoveAllListeners clears only listeners added in code; the panel exits first, then
		// noFunction runs.
		noBtn.onClick.RemoveAllListeners();
		noBtn.onClick.AddListener(() => { panel.Exit(); });
		noBtn.onClick.AddListener(() => { noFunction(); });

		yesBtn.onClick.RemoveAllListeners();
		// The yes button only calls yesFunction and adds no exit.
		yesBtn.onClick.AddListener(() => { yesFunction(); });
		panel.Initialize(title, info);
	}
	public void Initialize(Action yesFunction, string title, string info)
	{
		// The no button keeps whatever listeners it had, normally the close action set by
		// OnEnable.
		yesBtn.onClick.RemoveAllListeners();
		yesBtn.onClick.AddListener(() => { yesFunction(); });
		panel.Initialize(title, info);
	}
	public void Initialize(string title, string info)
	{
		noBtn.onClick.RemoveAllListeners();
		noBtn.onClick.AddListener(() => { panel.Exit(); });
		panel.Initialize(title, info);
	}
}
