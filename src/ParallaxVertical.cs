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
        //below
        GameObject below = Instantiate(middle);
        below.name = "Left Container";
        below.transform.parent = transform;
        below.transform.position = new Vector3(
			middle.transform.position.x, 
			transform.position.y - spritesHeight);
        below.transform.localScale = Vector3.one;


        //Instantiate the one above
        GameObject above = Instantiate (middle);
        above.name = "Right Container";
        above.transform.parent = transform;
        above.transform.position = new Vector3(
            middle.transform.position.x,
            transform.position.y + spritesHeight);
        above.transform.localScale = Vector3.one;
    }

    void Update()
    {

        // Camera position variables
        float lowerEndingPoint = camPos - spritesHeight;
        float upperEndingPoint = camPos + spritesHeight;

        float yMove = (previousCamPos - camPos) * parallaxSpeed;
        float newYPos = this.transform.position.y  + yMove;
        
        // Clamping the sprite so they stay near the camera
        transform.position = new Vector2(transform.position.x, newYPos);

        // Ajusting it according to the side cutoff
        if (transform.position.y < lowerEndingPoint) {
            float diff = lowerEndingPoint - transform.position.y;
            transform.position = new Vector3 (
                transform.position.x, 
                camPos - diff);
        } else if (transform.position.y > upperEndingPoint) {
            float diff = transform.position.y - upperEndingPoint;
            transform.position = new Vector3 (
                transform.position.x, 
                camPos + diff);
        }


        previousCamPos = cam.transform.position.y;
    }
}
