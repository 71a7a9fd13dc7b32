using UnityEngine;

public class UiSwitchableButton : MonoBehaviour {

    public GameObject trueState;
    public GameObject falseState;

    private bool isState = true;


    // Use this for initialization
    void OnEnable () {
        setState(isState);
	}

    public void setState(bool b) {
        if (b == isState) { return; }
        Debug.Log("Setting switchable Button to: " + b);

        trueState.SetActive(b);
        falseState.SetActive(!b);

        isState = b;
    }
}
