/*
 * Varies the camera's chromatic aberration each frame as a random walk. Each step is up to ±10% of
 * madness, and the value is clamped to between 0.5× and 2× madness. For madness 5, steps are ±0.5
 * within 2.5 to 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMadness : MonoBehaviour {

    UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration chromatic_Vignette;
    public float madness = 5;

    float aberration = 1;

    // Use this for initialization
	void Start () {
        chromatic_Vignette = GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
        aberration = madness;
    }
	
	// Update is called once per frame
	void Update () {
        aberration += Random.Range(-madness * 0.1f, madness * 0.1f);

        if (aberration > madness * 2)
        {
            aberration = madness * 2;
        }
        else if (aberration < madness*0.5f)
        {
            aberration = madness * 0.5f;
        }

        // This can only take effect when madness is negative, because the lower bound is otherwise
        // positive.
        if (aberration < 0)
        {
            aberration = 0;
        }

        chromatic_Vignette.chromaticAberration = aberration;

	}
}
