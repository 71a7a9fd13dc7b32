/*
 * Shows a reward amount with a plus sign; setText(50) displays "+50".
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeCompleted : MonoBehaviour {

    public Text textValue;

	void OnEnable () 
    {
	}

    public void setText(int v)
    {
        textValue.text = "+"+v;
    }

}
