/*
 * Shows one of two child objects according to a boolean state.
 */
using UnityEngine;

public class UiSwitchableButton : MonoBehaviour {

    public GameObject trueState;
    public GameObject falseState;

    private bool currentState = true;


    // Use this for initialization
    void OnEnable () {
        setState(currentState);
	}

    public void setState(bool b) {
        // Passing the current state returns early, so the objects are toggled only on an actual
        // change.
        if (b == currentState) { return; }
        Debug.Log("Setting switchable Button to: " + b);

        trueState.SetActive(b);
        falseState.SetActive(!b);

        currentState = b;
    }
}
