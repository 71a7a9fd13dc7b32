/*
 * Base for lever-toggled objects; subclasses override the empty hook.
 */
using UnityEngine;

public class ToggleObject : MonoBehaviour {
	
	public virtual void ToggleWithLever (){}
}
