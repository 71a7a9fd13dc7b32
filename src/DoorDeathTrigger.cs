/*
 * Fully opens the linked door when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class DoorDeathTrigger : MonoBehaviour
{
    public Door door;

    void OnTriggerEnter2D(Collider2D col){
        if(col.tag.Equals("Player"))
        {
            door.PlayerSteppedOnDoor();
        }
    }
}
