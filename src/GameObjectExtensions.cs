/*
 * Adds GameObject helpers: one lists direct children, and one merges the bounds of all renderers
 * under an object. Parallax uses both to tile its sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameObjectExtensions
{
    public static List<GameObject> GetChildren(this GameObject parent)
    {
        List<GameObject> children = new List<GameObject>();
        // Enumerating a Transform yields only its immediate children, not grandchildren.
        foreach (Transform child in parent.transform)
            children.Add(child.gameObject);

        return children;
    }
    /// <summary>
    /// GetComponentsInChildren also returns the object's own renderer and, by default, skips
    /// inactive ones. With no renderer the result is a zero-size box at the origin.
    /// </summary>
    public static Bounds GetChildsBounds(this GameObject gameObject)
    {
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        bool hasBounds = false;
        
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            if (hasBounds)
                bounds.Encapsulate(renderer.bounds);
            else
            {
                // The first renderer seeds the box, so the origin is not pulled into it as it
                // would be by encapsulating into an empty Bounds.
                bounds = renderer.bounds;
                hasBounds = true;
            }
        }
        
        return bounds;
    }
}
