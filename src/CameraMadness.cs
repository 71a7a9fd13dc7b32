using UnityEngine;
using UnityEngine.UI;

public class CameraMadness : MonoBehaviour {

    UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration chromatic_Vignette;
    public float madness = 5;

    float abberration = 1;

    // Use this for initialization
	void Start () {
        chromatic_Vignette = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        abberration = madness;
    }
	
	// Update is called once per frame
	void Update () {
        abberration += Random.Range(-madness * 0.1f, madness * 0.1f);

        if (abberration > madness * 2)
        {
            abberration = madness * 2;
        }
        else if (abberration < madness*0.5f)
        {
            abberration = madness * 0.5f;
        }

        if (abberration < 0)
        {
            abberration = 0;
        }

        chromatic_Vignette.chromaticAberration = abberration;

	}
}
