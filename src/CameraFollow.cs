/*
 * Moves the camera in one of three states. In following it chases the player at 10 units/s. In
 * transition it moves at 5 units/s until within 0.1 of the target, then switches to following. In
 * mainMenu, Update does nothing and position is set directly or tweened to the world chosen by
 * snappedToWorld, using distances from OverworldManager.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollow : MonoBehaviour {
    
    public Transform followTarget;
    public Vector2 cameraOffset;
    public cameraShake camShake;
    public Camera cam;
    public enum camState { mainMenu, transition, following }
    Vector2 startPos;

    public camState cameraState;

    public int snappedToWorld = 0;
    public Vector2 menuPos;

    public float worldPosDiff;
    public float snappedToPosition = 0;

    void Start()
    {
        startPos = transform.position;
        worldPosDiff = Singleton<OverworldManager>.Instance.sectionStep;
    }
    
    void Update ()
    {
        if (cameraState == camState.following)
        {
            // The player's x is scaled by 0.1, so the camera pans a tenth of the horizontal
            // motion. For a player at (4, 20) with offset (0, 1), the target is (0.4, 21).
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(followTarget.position.x * 0.1f, followTarget.position.y) + cameraOffset, 10f * Time.deltaTime);
        }
        else if (cameraState == camState.transition)
        {
            Vector2 target = new Vector2(followTarget.position.x * 0.1f, followTarget.position.y) + cameraOffset;
            if (((Vector2)transform.position - target).magnitude < 0.1)
            {
                cameraState = camState.following;
            }
            else
            {
                transform.position = Vector2.MoveTowards(transform.position, target, 5f * Time.deltaTime);
            }
        }
    }

    public void reset()
    {
        transform.position = new Vector2(0,Singleton<Player>.Instance.startPosition.y+0.95f);
    }

    public void followPlayer()
    {
        cameraState = camState.transition;
        // Kills any menu tween that would otherwise fight the movement Update applies.
        transform.DOKill();
    }

    public void followMenu(bool isInitiatingStory)
    {
        cameraState = camState.mainMenu;
        // For example, snappedToWorld 2 and worldPosDiff 10 jump the camera to menuPos + (15, 0)
        // first. It then tweens to the world's total distance.
        transform.position = menuPos + new Vector2(worldPosDiff * (snappedToWorld-0.5f),0);
        if (isInitiatingStory)
        {
            // A story start uses a 10 s glide instead of the 4 s default.
            snapToCurrentLevel(10);
        }
        else
        {
            snapToCurrentLevel();
        }
    }

    public void mainMenu()
    {
        cameraState = camState.mainMenu;
        transform.position = menuPos;
    }

    public void snapToNextWorld()
    {
        snappedToWorld++;
        snapToCurrentLevel();
    }
    public void snapToPrevWorld()
    {
        snappedToWorld--;
        snapToCurrentLevel();
    }

    public void snapToCurrentLevel()
    {
        transform.DOKill();
        transform.DOMove(menuPos + new Vector2(Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(snappedToWorld),0), 4);
    }

    public void snapToCurrentLevel(float duration)
    {
        transform.DOKill();
        transform.DOMove(menuPos + new Vector2(Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(snappedToWorld), 0), duration);
    }
}
