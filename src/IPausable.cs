/*
 * The calls a pause manager makes on an object to pause or resume it.
 */
using UnityEngine;

public interface IPausable
{
    void OnPause();
    void OnResume();
}
