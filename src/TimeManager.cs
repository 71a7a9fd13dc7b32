/*
 * Eases Unity's global time scale toward a goal value on each physics step, and can schedule a
 * return to normal speed after a delay. The setTimeScale overloads set the goal and the easing
 * speed. The overloads that take a duration first cancel any pending reset, then start a coroutine
 * that later calls the two-argument overload with scale 1. FixedUpdate moves currentTimeScale
 * toward the goal and scales fixedDeltaTime with it, so physics steps stay proportional to game
 * time.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : Singleton<TimeManager>
{

    Player player;
    public bool timeIsRunning;
    IEnumerator currentCoroutine;

    float goalTimeScale = 1;
    float currentTimeScale = 1;

    float timeScaleChangeSpeed = 1;

    void Awake()
    {
        player = Player.Instance;
    }

    void FixedUpdate()
    {
        if (goalTimeScale != Time.timeScale)
        {
            if (currentTimeScale > goalTimeScale)
            {
                // The step grows with the remaining gap. Example: fixedDeltaTime 0.02, speed 1,
                // current 1, goal 0.5 gives 0.02 * ((0.5 + 0.2) * 3) = 0.042, so current becomes
                // 0.958.
                currentTimeScale -= Time.fixedDeltaTime * (timeScaleChangeSpeed) * ((Mathf.Abs(goalTimeScale - currentTimeScale) + 0.2f)*3f);
            }
            else if (currentTimeScale < goalTimeScale)
            {
                currentTimeScale += Time.fixedDeltaTime * (timeScaleChangeSpeed) * ((Mathf.Abs(goalTimeScale - currentTimeScale) + 0.2f)*3f);
            }

            // Within 0.05 of the goal, or once outside 0 to 1, it snaps to the goal, so a goal
            // above 1 is reached in a single jump.
            if (Mathf.Abs(currentTimeScale - goalTimeScale) < 0.05f || currentTimeScale < 0 || currentTimeScale > 1)
                currentTimeScale = goalTimeScale;

            Time.timeScale = currentTimeScale;
            Time.fixedDeltaTime = currentTimeScale * 0.02f;
        }
    }

    public void setTimeScale(float scale, float speed)
    {
        // The goal changes only for scales strictly between 0 and 2, but the speed is updated
        // either way.
        if (scale < 2 && scale > 0)
            goalTimeScale = scale;

        timeScaleChangeSpeed = speed;
    }

    public void setTimeScale(float scale, float speed, float duration, float resetSpeedMultiplier)
    {
        stopCurrentCoroutine();

        if (scale < 2 && scale > 0)
            goalTimeScale = scale;

        timeScaleChangeSpeed = speed;

        // The enumerator is stored so a later call can stop this reset before it fires.
        currentCoroutine = resetTime(scale, duration, speed, resetSpeedMultiplier);
        StartCoroutine(currentCoroutine);
        Debug.Log("SETTING TIME TO: " + scale + ", Goaltime is: " + goalTimeScale + " And current timescale is: " + Time.timeScale + "/" + currentTimeScale);
    }

    public void setTimeScale(float scale)
    {
        // Unlike the other overloads, this one accepts 2 and resets the easing speed to 1.
        if (scale <= 2 && scale > 0)
            goalTimeScale = scale;

        timeScaleChangeSpeed = 1.0f;
    }

    public void setTimeScale(float scale, bool unscaled, float duration, float resetSpeed)
    {
        stopCurrentCoroutine();

        if (scale < 2 && scale > 0)
            goalTimeScale = scale;
        // Time jumps straight to the scale without easing.
        currentTimeScale = scale;
        Time.timeScale = scale;

        currentCoroutine = resetTime(scale, duration, resetSpeed);

        StartCoroutine(currentCoroutine);
    }

    IEnumerator resetTime(float scale, float time, float speed, float resetSpeedMultiplier)
    {
        // WaitForSeconds counts scaled time, so it waits time * scale, e.g. 2 * 0.5 = 1 scaled
        // second.
        yield return new WaitForSeconds(time * scale);
        setTimeScale(1, speed * resetSpeedMultiplier);

    }

    IEnumerator resetTime(float scale, float time, float speed)
    {
        // Since this path sets the scale instantly, waiting time * scale scaled seconds takes
        // about time real seconds.
        yield return new WaitForSeconds(time * scale);
        setTimeScale(1, speed);
    }

    void stopCurrentCoroutine()
    {
        Debug.Log("Current coroutine is " + currentCoroutine + ". Stopping this now maybe");
        if(currentCoroutine!=null)
            StopCoroutine(currentCoroutine);
    }
}
