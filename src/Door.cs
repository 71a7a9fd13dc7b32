/*
 * Opens a door with DOTween, either by rotating it to 90 degrees or by sliding it along local x. A
 * door opens fully at once, or in equal steps per lever toggle when numberOfButtonsToOpen is above
 * 1. Each opening disables the blocking collider and replaces any running open coroutine. After
 * the tween it plays a punch, particles, a camera shake and a sound. OnEnable restores the pose
 * saved in Awake and re-enables both colliders so the door starts closed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Door : ToggleObject {
    public Transform door;
    public Collider2D deathTrigger, col;
    Vector3 startPos;
    Quaternion startRot;

    Coroutine doorMoveCoroutine;

    public ParticleSystem particles;

    /// <summary>
    /// Number of partial steps taken so far, reset to 0 in OnEnable.
    /// </summary>
    int openedAmount;

    [Header("Timer")]
    public float doorOpeningDuration = 0.2f;

    public int numberOfButtonsToOpen = 1;
    public bool isSlidingDoor;

    public float distanceToMove = .4f;

    void OpenDoor(bool partially)
    {
        // The blocking collider is turned off at the very first step, even when the door is only
        // partly open.
        col.enabled = false;
        if (doorMoveCoroutine != null)
            StopCoroutine(doorMoveCoroutine);

        if(!isSlidingDoor)
        {
            if (partially)
            {
                openedAmount++;
                // Each step rotates to an equal share of 90 degrees; with 3 buttons the angles are
                // 30, 60 and 90.
                float amount = (90f / numberOfButtonsToOpen) * openedAmount;
                doorMoveCoroutine = StartCoroutine(rotatePartially(amount));
            }
            else
            {
                doorMoveCoroutine = StartCoroutine(rotate());
            }
        }
        else
        {
            if (partially)
            {
                openedAmount++;
                // Each step slides an equal share of distanceToMove; with 0.4 and 2 buttons the
                // door moves to 0.2 and then 0.4.
                float distance = (distanceToMove / numberOfButtonsToOpen) * openedAmount;
                doorMoveCoroutine = StartCoroutine(slidePartially(distance));
            }
            else
            {
                doorMoveCoroutine = StartCoroutine(slide());
            }
        }
    }

    /// <summary>
    /// Opens fully no matter how many partial steps have been taken.
    /// </summary>
    public void PlayerSteppedOnDoor()
    {
        OpenDoor(false);
    }

    /// <summary>
    /// Lever toggles open the door fully only on doors needing a single button.
    /// </summary>
    public override void ToggleWithLever()
    {
        OpenDoor((numberOfButtonsToOpen > 1));
    }

    void OnEnable()
    {
        col.enabled = true;
        deathTrigger.enabled = true;
        if (doorMoveCoroutine != null)
            StopCoroutine(doorMoveCoroutine);

        openedAmount = 0;

        door.localRotation = startRot;
        door.localPosition = startPos;
    }

    IEnumerator rotate()
    {
        // Killing tweens already running on the door keeps an earlier open or punch from competing
        // with this one.
        door.DOKill();

        door.DOLocalRotate(new Vector3(0, 0, 90 - door.localRotation.z), doorOpeningDuration);

        yield return new WaitForSeconds(doorOpeningDuration);

        particles.Emit(10);
        door.DOPunchRotation(new Vector3(0, 0, 10), doorOpeningDuration, 4, 1f);
        Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);

        playDoorSound();
    }

    IEnumerator rotatePartially(float rotateAmount)
    {
        door.DOKill();

        door.DOLocalRotate(new Vector3(0, 0, rotateAmount), doorOpeningDuration);

        yield return new WaitForSeconds(doorOpeningDuration);

        door.DOPunchRotation(new Vector3(0, 0, 10), doorOpeningDuration, 4, 1f);

        //If very close to end, do a full punch
        if(90 - rotateAmount < 5)
        {
            Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
            particles.Emit(10);
        }
        else
        {
            particles.Emit(3);
        }

        playDoorSound();
    }

    IEnumerator slide()
    {
        door.DOKill();

        door.DOLocalMove(startPos + new Vector3(distanceToMove, 0, 0), doorOpeningDuration);

        yield return new WaitForSeconds(doorOpeningDuration);

        particles.Emit(3);
        door.DOPunchPosition(new Vector3(distanceToMove * 0.05f, 0, 0), doorOpeningDuration, 4, 1f);
        Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);

        playDoorSound();
    }

    IEnumerator slidePartially(float slideDistance)
    {
        door.DOKill();

        door.DOLocalMove(startPos + new Vector3(slideDistance, 0, 0), doorOpeningDuration);

        // The position is read 0.06 s before the tween ends, and being within 0.1 of the full
        // distance counts as fully open. This is the only place the death trigger is turned off.
        yield return new WaitForSeconds(doorOpeningDuration - 0.06f);
        
        door.DOPunchPosition(new Vector3(distanceToMove * 0.05f, 0, 0), doorOpeningDuration, 4, 1f);

        //If very close to door end, do a full punch
        if (startPos.x + distanceToMove - door.localPosition.x < 0.1)
        {
            Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
            particles.Emit(2);

            deathTrigger.enabled = false;
        }
        else
        {
            particles.Emit(1);
        }

        playDoorSound();
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the pose OnEnable restores is the door's pose in
    /// the scene.
    /// </summary>
    private void Awake()
    {
        startPos = door.localPosition;
        startRot = door.localRotation;
    }

    void playDoorSound()
    {
        Singleton<AudioManager>.Instance.PlaySound(13);
    }
}
