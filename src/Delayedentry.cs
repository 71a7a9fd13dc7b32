/*
 * Slides a UI panel in and out. On each enable the panel jumps to inFromSpot, waits for delay, and
 * then tweens to startPos over activationTime. Exit only moves the panel out to outFromSpot.
 * ExitAndDisable moves it out and also deactivates the object after exitTime, so the next
 * activation replays the entry. Every move first kills any running tween on rect so that two
 * tweens never fight over the position. Enter cancels a pending deactivation, and ExitAndDisable
 * cancels a pending entry.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class delayedEntry : MonoBehaviour {

    #region Fields

    protected	    RectTransform	rect;
    public          Vector3         startPos;   

    protected       bool            busy;
    public			float			delay       = 0.1f;
    public          float           exitTime    = 0.2f;
    public          float           activationTime = 0.4f;

    public          Vector2         inFromSpot     = new Vector2(0, 1300);
    public          Vector2         outFromSpot    = new Vector2(0, -1300);


    private         Coroutine       exitCoroutine;
    private         Coroutine       enterCoroutine;

    #endregion


    #region Unity methods

    void Awake()
    {
        rect = gameObject.GetComponent<RectTransform>();

        // A zero value counts as unset, so the position the panel has at Awake becomes its resting
        // place.
        if (startPos == Vector3.zero)
            startPos = rect.anchoredPosition;
    }
	
    void OnEnable()
    {
        Enable();
    }


    #endregion


    #region Public Methods

    public  void  Enable()
    {
        busy = true;

        // Without this, an exit tween that is still running would keep moving the panel after the
        // jump to inFromSpot.
        rect.DOKill();

        rect.anchoredPosition = inFromSpot;
        enterCoroutine = StartCoroutine(enterCountdown(delay));
    }

    public	void	Enter()
	{
        // If the panel comes back mid-exit, the pending countdown would otherwise switch it off
        // after it has arrived.
        if (exitCoroutine != null) StopCoroutine(exitCoroutine);

        rect.DOKill();
        rect.DOAnchorPos(startPos, this.activationTime);

        StartCoroutine(disableBusyAfterEnter(activationTime));
    }

    public	void	Exit()
    {
        rect.DOKill();

        busy = true;
        rect.DOAnchorPos(this.outFromSpot, this.exitTime);
    }

    public	void	ExitAndDisable()
    {
        // This stops a queued Enter from bringing the panel back after it has been told to leave.
        if (enterCoroutine != null) StopCoroutine(enterCoroutine);

        // Coroutines cannot start on an inactive object, and an inactive object has nothing to
        // hide.
        if (!gameObject.activeInHierarchy) return;
        Debug.Log("Called ExitAndDisable() on " + gameObject.name);

        rect.DOKill();

        busy = true;
        rect.DOAnchorPos(this.outFromSpot, this.exitTime);

        // The tween and the countdown share exitTime (0.2 s by default), so the object switches
        // off just as it reaches outFromSpot.
        exitCoroutine = StartCoroutine(exitCountdown(exitTime));
    }

    #endregion

    #region Private Methods

    IEnumerator	enterCountdown(float time)
	{
        yield return new WaitForSeconds(time);
        Enter();
    }

    IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    IEnumerator disableBusyAfterEnter(float time)
    {
        yield return new WaitForSeconds(time);
        busy = false;
    }

    #endregion
}
