/*
 * Shakes the camera by moving it to a random offset each frame, with the size of the offset
 * falling linearly until it reaches zero. Setting testShake in the inspector fires one sample
 * shake.
 */
using UnityEngine;

public class cameraShake : Singleton<cameraShake>
{
    private Vector3 standardPos;
    private Vector3 moveToPos;
    private Vector3 movement;

    public bool testShake = false;

    Vector3 originPosition;
    Quaternion originRotation;
    float shake_decay;
    float shake_intensity;
    bool shake;

    void Start()
    {
        standardPos = transform.position;
    }

    void Update()
    {
        //Shake the Camera
        if (testShake == true)
        {
            testShake = false;
            Shake(0.03f, 0.08f);
        }

        if (shake_intensity > 0)
        {
            // The offset is a random point within a sphere whose radius is the current intensity.
            transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
            // Shake(0.03, 0.08) lasts 0.03 / 0.08 = 0.375 seconds.
            shake_intensity -= shake_decay * Time.deltaTime;
            if (shake_intensity <= 0)
            {
                // When the shake ends, the camera snaps to a fixed local position and rotation,
                // not to the stored origin.
                transform.localPosition = new Vector3(0f, 0f, -10);
                transform.localRotation = Quaternion.identity;
            }
              
        }
    }

    public void Shake(float intensity, float decay)
    {
        // The origin is captured from the current local position, so it is taken fresh on every
        // call.
        originPosition = transform.localPosition;
        originRotation = transform.localRotation;
        shake_intensity = intensity;
        shake_decay = decay;
    }
}
