/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class SlidingDoor : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	private void Update()
	{		
	}
}
