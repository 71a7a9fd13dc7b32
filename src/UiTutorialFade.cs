using UnityEngine;

public class UiTutorialFade : MonoBehaviour {

    private void OnEnable() {
        
    }

    // Update is called once per frame
    void Update () {
		
	}
}
