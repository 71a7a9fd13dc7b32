using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class UiPlayModeSelectionPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
