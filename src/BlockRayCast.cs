/*
 * Casts short rays from each enabled side of a collider's slightly shrunken bounds and reports,
 * for each side, whether a ground layer (top and bottom) or wall layer (left and right) is
 * touched. It also reports the tags of the wall colliders hit horizontally. Start computes the ray
 * spacing once, and updateController recomputes the origins on every call, so the spacing assumes
 * the collider's size stays the same. Each direction stops at its first hit.
 */
using UnityEngine;
[RequireComponent(typeof(Collider2D))]
public class BlockRayCast : MonoBehaviour
{
    public Collider2D collider;
    public LayerMask collisionMaskGround;
    public LayerMask collisionMaskWall;
    
    public bool top = true;
    public bool bottom = true;
    public bool left = true;
    public bool right = true;
    float width;
    float height;



    /// <summary>
    /// The bounds are shrunk by this amount on every side, so rays start just inside the collider
    /// and do not hit it.
    /// </summary>
    const float skinwidth = .015f;

    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    float horizontalRaySpacing;
    float verticalRaySpacing;
    RaycastOrigins raycastOrigins;

    /// <summary>
    /// This is the fraction of the width the vertical rays cover, centred on the collider; at 1
    /// they span the whole width.
    /// </summary>
    public float verticalRelativeWidth = 1f;
    public float rayCastLengthMultiplier = 0.01f;

    public struct RaycastHits{
        public bool top;
        public bool bottom;
        public bool left;
        public bool right;
        public string leftTag;
        public string rightTag;
    }

    /// <summary>
    /// These are reset on each updateController call, so a side with no hit reports an empty tag
    /// rather than a stale one.
    /// </summary>
    string tagFromRight = string.Empty;
    string tagFromLeft = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        calculateBounds();
        calculateRaySpacing();
    }

    /// <summary>
    /// Sides that are switched off are never cast and stay false in the result.
    /// </summary>
    public RaycastHits updateController(Vector3 velocity){
        
        tagFromRight = string.Empty;
        tagFromLeft = string.Empty;
        calculateBounds();
        RaycastHits hits = new RaycastHits();

        if(top)hits.top = VerticalCollisions(1);
        if(bottom)hits.bottom = (VerticalCollisions(-1));
        if(left)   hits.left = (HorizontalCollisions(-1));
        if(right)  hits.right = (HorizontalCollisions(1));
        hits.leftTag = tagFromLeft;
        hits.rightTag = tagFromRight;

        return hits;
    }
    bool HorizontalCollisions(int directionX){

        float rayLength = 0.065f;
        for( int i = 0; i < horizontalRayCount; i++ )
        {
        // Horizontal rays start at the bottom corner of the chosen side and step upward by
        // horizontalRaySpacing.
        Vector2 rayOrigin = (directionX == -1) ? raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
        rayOrigin += Vector2.up * (horizontalRaySpacing * i);
        // Every ray has the same fixed length of 0.065 units whatever the velocity.
        RaycastHit2D rayHit = Physics2D.Raycast( rayOrigin, Vector2.right * directionX, rayLength, collisionMaskWall );
            if( rayHit )
            {   
                
                Debug.DrawRay( rayOrigin, Vector2.right * directionX * rayLength, Color.green);
                if(directionX == -1){
                    tagFromLeft = rayHit.collider.tag;
                }else{
                    tagFromRight = rayHit.collider.tag;
                }

                return true;
                

            }
            else
            {       
                    Debug.DrawRay( rayOrigin, Vector2.right * directionX * rayLength, Color.red);
            }
        }
        return false;
    }

    bool VerticalCollisions(int directionY){
        float rayLength = 0.065f;
        Vector2 firstRayOrigin = (directionY == -1) ? raycastOrigins.bottomLeft : raycastOrigins.topLeft;
        // The start is shifted right by half the unused width, so a relative width of 0.5 on a
        // 1-unit collider starts 0.25 in from the left.
        firstRayOrigin += new Vector2((width - verticalRelativeWidth * width) * 0.5f, 0);
        for( int i = 0; i < verticalRayCount; i ++ ){
            Vector2 rayOrigin = firstRayOrigin + Vector2.right * (verticalRaySpacing * i);
            RaycastHit2D rayHit= Physics2D.Raycast( rayOrigin, Vector2.up * directionY, rayLength, collisionMaskGround );
            if( rayHit ){
                Debug.DrawRay( rayOrigin, Vector2.up * directionY * rayLength, Color.green );
                return true;
            }else{
                Debug.DrawRay( rayOrigin, Vector2.up * directionY * rayLength, Color.red );
            }
        }
        return false;
    }

    void calculateBounds()
    {
    
    Bounds bounds = collider.bounds;
    // Expanding by a negative amount shrinks the box, 0.015 on each side and 0.03 in total.
    bounds.Expand( skinwidth * -2 );

    width = bounds.size.x;
    height = bounds.size.y;

    raycastOrigins.bottomLeft = new Vector2( bounds.min.x, bounds.min.y );
    raycastOrigins.bottomRight = new Vector2( bounds.max.x, bounds.min.y );
    raycastOrigins.topLeft = new Vector2( bounds.min.x, bounds.max.y );
    raycastOrigins.topRight = new Vector2( bounds.max.x, bounds.max.y );
    }

    void calculateRaySpacing(){
    Bounds bounds = collider.bounds;
    bounds.Expand( skinwidth * -2 );

    // At least two rays are needed, because spacing divides by count − 1 and one ray would divide
    // by zero. This also writes back to the public fields.
    horizontalRayCount = Mathf.Clamp( horizontalRayCount, 2, int.MaxValue );
    verticalRayCount = Mathf.Clamp( verticalRayCount, 2, int.MaxValue );

    // Example: a skinned height of 0.97 with 4 rays gives a spacing of about 0.323, so the top ray
    // sits on the top edge.
    horizontalRaySpacing = bounds.size.y / ( horizontalRayCount - 1 );
    verticalRaySpacing = (bounds.size.x * verticalRelativeWidth) / ( verticalRayCount - 1 );
    }
    
    struct RaycastOrigins
    {
    public Vector2 topLeft, topRight;
    public Vector2 bottomLeft, bottomRight;
    }
}
