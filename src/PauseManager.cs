/*
 * Broadcasts pause and resume to every registered IPausable through two multicast delegates and
 * records the current state in isPaused. Objects must call AddToPause to be reached, and
 * RemoveFromPause before they are destroyed so no callback points at them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : Singleton<PauseManager>
{
    public delegate void OnPause();
    private OnPause onPause;

    public delegate void OnResume();
    private OnResume onResume;
    [HideInInspector]
    public bool isPaused = false;
    /// <summary>
    /// Adding the same object twice subscribes it twice, so it gets each callback twice until it
    /// has been removed twice.
    /// </summary>
    public void AddToPause(IPausable p){
        onPause += p.OnPause;
        onResume += p.OnResume;
    }
    public void RemoveFromPause(IPausable p){
        onPause -= p.OnPause;
        onResume -= p.OnResume;
        
    }
    public void Pause(){
        if (onPause != null)
        {
            onPause();
        }
        
        // The flag is set only after the callbacks run, so listeners still read the old state
        // while they handle the call.
        isPaused = true;
    }
    public void Resume(){
         if (onResume != null)
        {
            onResume();
        }
        isPaused = false;
    }
    /// <summary>
    /// Use this rather than calling Pause repeatedly, since Pause runs the callbacks again even
    /// when the game is already paused.
    /// </summary>
    public void TogglePause(){
        if(isPaused){
            Resume();
        }else{
            Pause();
        }
    }
}
