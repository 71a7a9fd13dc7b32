using UnityEngine;

public class ParallaxVertical : MonoBehaviour {

    /// The camera that will be inspected to get its center.
    public Camera cam;


    /// The speed of parallax of the sprites.
    /// 1 - no parallax
    /// 2 - double parallax speed
    public float parallaxSpeed;

    /// The side cutoff.
    /// I've made the function to instantiate two more sprites to the
    /// left and right because when the camera moves it will move away
    /// from the original sprite.
    /// It depends on the sprite so it may have to be modified.
    public float sideCutoff;

    float spritesHeight;
    float previousCamPos;

    float camPos {
        get { return cam.transform.position.y; }
        set { camPos = value; }
    }
    float lerpSmoothing = 10f;

    void Awake()
    {
        // The camera is always the main camera
        cam = Camera.main;
    }

    void Start()
    {
        // Just calling the ResetParallax function
        resetParallax();
    }

    public void resetParallax(){
        // Assigning the initial camera position to the previous cam pos
        previousCamPos = cam.transform.position.y;

        // Getting the sprites height
        Bounds totalBounds = gameObject.GetChildsBounds();
        spritesHeight = totalBounds.size.y - sideCutoff;

        var children = gameObject.GetChildren();

        //Adjust all parts so relations stay the same to each other
        float adjustY = transform.position.y - totalBounds.center.y;
        GameObject middle = new GameObject("Middle Container");
        middle.transform.parent = transform;
        middle.transform.localPosition = Vector3.zero;
        //Add empty container to middle
        children.ForEach(c => 
        { 
            c.transform.parent = middle.transform;
            c.transform.position = new Vector3(c.transform.position.x, c.transform.position.y + adjustY, c.transform.position.z);
        });

        transform.position = new Vector3 (transform.position.x, totalBounds.center.y, transform.position.z);

        //Instantiate two copies of everything
        //left
        GameObject left = Instantiate(middle);
        left.name = "Left Container";
        left.transform.parent = transform;
        left.transform.position = new Vector3(
			middle.transform.position.x, 
			transform.position.y - spritesHeight);
        left.transform.localScale = Vector3.one;


        //Instantiate the right one
        GameObject right = Instantiate (middle);
        right.name = "Right Container";
        right.transform.parent = transform;
        right.transform.position = new Vector3(
            middle.transform.position.x,
            transform.position.y + spritesHeight);
        right.transform.localScale = Vector3.one;
    }

    void Update()
    {

        // Camera position variables
        float rightEndingPoint = camPos - spritesHeight;
        float leftEndingPoint = camPos + spritesHeight;

        float yMove = (previousCamPos - camPos) * parallaxSpeed;
        float newYPos = this.transform.position.y  + yMove;
        
        Vector3 newPos = new Vector3(
            this.transform.position.x,
            newYPos,
            this.transform.position.z);

        // Clamping the sprite so they stay near the camera
        transform.position = new Vector2(transform.position.x, newYPos);

        // Ajusting it according to the side cutoff
        if (transform.position.y < rightEndingPoint) {
            float diff = rightEndingPoint - transform.position.y;
            transform.position = new Vector3 (
                transform.position.x, 
                camPos - diff);
        } else if (transform.position.y > leftEndingPoint) {
            float diff = transform.position.y - leftEndingPoint;
            transform.position = new Vector3 (
                transform.position.x, 
                camPos + diff);
        }


        previousCamPos = cam.transform.position.y;
    }
}
