/*
 * Shows a granted amount wrapped as "+s!", so "50" becomes "+50!".
 */
using UnityEngine;
using UnityEngine.UI;

public class UiComboGrantText : MonoBehaviour {

	public Text txt;

	public void setText(string s){
		txt.text = "+" + s + "!";
	}
}
