/*
 * Slides a door upward with DOTween when triggered, fully or in equal steps shared among several
 * buttons, then emits particles and shakes the camera shortly before the tween ends. Awake records
 * the rest position and OnEnable returns the door there.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MovablePlatform : ToggleObject {

    public Transform door;
    Vector3 startPos;

    Coroutine slideCoroutine;
    public ParticleSystem particles;

	[Header("Timer")]
	public float doorOpeningDuration = 0.2f;
    public int numberOfButtonsToOpen = 1;
    public float distanceToMove = 0.4f;

    private int openedAmount = 0;


    /// <summary>
    /// Any running slide and tween are stopped first. Partial openings step by distanceToMove over
    /// the button count: with 0.4 and 2 buttons, presses reach 0.2 then 0.4.
    /// </summary>
    void OpenDoor(bool partially){
        if(slideCoroutine != null)
            StopCoroutine(slideCoroutine);

        if(partially){
            openedAmount++;
            float slidePos = distanceToMove/numberOfButtonsToOpen * openedAmount;
    		slideCoroutine = StartCoroutine(slidePartially(slidePos));
        }else
    	   slideCoroutine = StartCoroutine(slide());
    }

    public void PlayerSteppedOnDoor()
    {
        OpenDoor(false);
    }

    public override void ToggleWithLever()
    {
        // More than one required button switches to stepwise opening.
        OpenDoor((numberOfButtonsToOpen > 1));
    }

    void OnEnable()
    {
        if(slideCoroutine != null)
            StopCoroutine(slideCoroutine);

        openedAmount = 0;
        door.localRotation = Quaternion.identity;
        door.localPosition = startPos;
        
    }

    IEnumerator slide(){
        door.DOKill();
        door.DOLocalMove(startPos + new Vector3(0,distanceToMove,0), doorOpeningDuration);
        yield return new WaitForSeconds(doorOpeningDuration - 0.06f);
        particles.Emit(3);
        GamePlayManager.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
    }

    IEnumerator slidePartially(float slideDistance){
        door.DOKill();
        door.DOLocalMove(startPos + new Vector3(0,slideDistance,0), doorOpeningDuration);
        yield return new WaitForSeconds(doorOpeningDuration - 0.06f);
        // Only a door within 0.1 of fully open gets the shake and two particles.
        if((startPos.y + distanceToMove) - door.localPosition.y < 0.1){
            GamePlayManager.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
            particles.Emit(2);
        }else{
            particles.Emit(1);
        }
        
    }

    void Awake(){
        startPos = door.localPosition;
    }
}
