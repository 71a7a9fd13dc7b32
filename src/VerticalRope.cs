/*
 * Stretches a sprite every frame to span the vertical gap between two points, keeping its width.
 */
using UnityEngine;

public class VerticalRope : MonoBehaviour {

    public Transform UpPoint;
    public Transform DownPoint;
    private float height;

    private SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        // Height is UpPoint's y minus DownPoint's y. Size only takes effect with a sliced or tiled
        // sprite draw mode.
        spriteRenderer.size = new Vector2(spriteRenderer.size.x, (UpPoint.position - DownPoint.position).y);
	}
}
