/*
 * Moves every direct child along a circle around this object's local origin, spaced evenly and
 * turning as time passes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RotateChildrenAroundCenter : MonoBehaviour
{   
    GameObject[] children;
    
    public float distance = 0.1f;
    public float speed = 1.0f;
    void Start()
    {
        // The children are captured once, so children added or removed later are not moved.
        children = gameObject.GetChildren().ToArray();
    }

    
    void Update()
    {   
        // The angle step between children is 2π/n; with four children they sit 90° apart.
        float angleStep = 2 * Mathf.PI / children.Length;
        for( int i = 0; i < children.Length; i++ ) 
        {
            // Because x uses Sin and y uses Cos, angle 0 is straight up and a positive speed turns
            // the children clockwise, at a radius of distance.
            children[i].transform.localPosition = new Vector2( Mathf.Sin( angleStep * i +  Time.time * speed ), Mathf.Cos( angleStep * i + Time.time *speed ) ) * distance;
        }
    }
}
