/*
 * Makes an object drift gently around its local position along two sine waves. The object
 * registers with the PauseManager singleton, which can pause or resume it through IPausable. While
 * paused, the object stays on its last computed position.
 */
using UnityEngine;

public class floatingGameobject : MonoBehaviour, IPausable
{
	#region Fields
	public float	floatStrength = 2;
	public float	floatSpeed = 5;
    private float   randomOffset;
	public bool     paused;

    private Vector2 floatPos;
    #endregion

    #region Unity methods

    void	OnEnable ()
	{
        // A random phase of 0 to 3 keeps objects enabled at the same moment from moving in step.
        randomOffset = Random.Range(0f, 3f);
	}

    void Start()
    {
        Singleton<PauseManager>.Instance.AddToPause(this);
    }

    // Update is called once per frame
    void	Update ()
	{
		if( !paused)
        {
            // The x and y waves are 1.5 radians apart, and y has twice the amplitude. For example,
            // floatStrength 2 at 60 fps gives 2 × 0.0005 × (1/60) × 60 = 0.001 as the largest x
            // step per frame, whatever the frame rate.
            floatPos = (Vector2)transform.localPosition + new Vector2(Mathf.Sin(Time.time * floatSpeed + randomOffset), Mathf.Sin(Time.time * floatSpeed + 1.5f + randomOffset) * 2) * floatStrength * 0.0005f * Time.deltaTime * 60;
        }

        // Runs even while paused, so the object is held on the stored position.
        transform.localPosition = floatPos;
    }

    public void OnPause()
    {
        paused = true;
    }

    public void OnResume()
    {
        paused = false;
    }

    #endregion
}
