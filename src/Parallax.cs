/*
 * Makes an endless parallax layer: it tiles its child sprites three times side by side and shifts
 * the layer against camera movement. Whenever the layer falls more than one tile width away from
 * the camera, it jumps by exactly that width. Start must run before Update, because Update relies
 * on spritesWidth and previousCamPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Parallax : MonoBehaviour
{
     public Camera cam;
     /// <summary>
     /// The layer moves by the camera's movement times this, in the opposite direction; at 0 it
     /// stays fixed in the world.
     /// </summary>
     public float parallaxSpeed;
     /// <summary>
     /// This is taken off the measured width so the copies overlap by this much.
     /// </summary>
     public float sideCutoff;
     float camPos{
         get{return cam.transform.position.x;}
         set{camPos = value;}
     }
     float spritesWidth;
     float previousCamPos;
     float lerpSmoothing = 10;
     void Start()
     {
         previousCamPos = cam.transform.position.x;
         Bounds sumOfBounds = (this.gameObject.GetChildsBounds());
         spritesWidth = sumOfBounds.size.x - sideCutoff;
         List<GameObject> gameObjects = this.gameObject.GetChildren();
         // The children are shifted by adjustX and the parent is then moved to the bounds centre.
         // The two moves cancel, so the art stays where it was while the pivot lands at its
         // centre.
         float adjustX = transform.position.x - sumOfBounds.center.x;
         GameObject middle = new GameObject("Middle Container");
         middle.transform.parent = transform;
         middle.transform.localPosition = Vector3.zero;
         gameObjects.ForEach(c =>{
                 c.transform.parent = middle.transform;
                 c.transform.position = new Vector3(c.transform.position.x + adjustX,c.transform.position.y,c.transform.position.z);
         });
         this.transform.position = new Vector3(sumOfBounds.center.x,transform.position.y,transform.position.z);
         GameObject leftContainer = GameObject.Instantiate(middle);
         leftContainer.name    = "Left Container";
         leftContainer.transform.parent = transform;
         // The copies sit one tile width to each side, so the camera always has art on both sides
         // of the middle copy.
         leftContainer.transform.position = new Vector3(middle.transform.position.x - spritesWidth,transform.position.y);
         leftContainer.transform.localScale = Vector3.one;
         GameObject rightContainer = GameObject.Instantiate(middle);
         rightContainer.name = "Right Container";
         rightContainer.transform.parent = transform;
         rightContainer.transform.position = new Vector3(middle.transform.position.x + spritesWidth,transform.position.y);
         rightContainer.transform.localScale = Vector3.one;
     }

     void Update()
     {
         float leftMargin = camPos - spritesWidth;
         float rightMargin = camPos + spritesWidth;
         // Example: the camera moves from 0 to 2 with speed 0.5, so diff is −1 and the layer moves
         // one unit left.
         float diff = (previousCamPos - camPos) * parallaxSpeed;
         float x = transform.position.x + diff;

         transform.position =  new Vector2(x,transform.position.y);

         // The jump is always exactly spritesWidth. With the camera at 10 and a width of 8, a
         // layer at 1.5 is 0.5 past the left margin of 2 and moves to 9.5, which looks the same
         // because the tiles repeat.
         if(transform.position.x < leftMargin){
             float overshoot =  leftMargin - transform.position.x;
            transform.position = new Vector3(camPos - overshoot, transform.position.y);
         }else if(transform.position.x > rightMargin){
            float overshoot = transform.position.x - rightMargin;
             transform.position = new Vector3(camPos  + overshoot, transform.position.y);
         }

         // The camera position is stored after the move, so the next frame only applies that
         // frame's camera movement.
         previousCamPos = cam.transform.position.x;
     }
 }
