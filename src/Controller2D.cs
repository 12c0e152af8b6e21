/*
 * Moves a box-shaped body by a requested displacement and stops it at colliders on the collision
 * mask, using rows of raycasts cast from just inside the box edges. Each Move resets the collision
 * flags, refreshes the ray origins from the current bounds, and clips the x component with
 * horizontal rays, lifting the body up climbable slopes. It then clips y with vertical rays cast
 * from the already shifted x position and finally translates the transform. The results stay in
 * the public collisions struct for callers to read until the next Move. Start must run before
 * Move, since it caches the collider and the ray spacing.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour 
{
    public LayerMask collisionMask;

    /// <summary>
    /// These spacings are computed only in Start, so a later change to the collider's size does not
    /// change the spacing.
    /// </summary>
    private float horizontalRaySpacing;
    private float verticalRaySpacing;

    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;

    private float maxClimbAngle = 80;
    /// <summary>
    /// Rays start this far inside the box, so a body resting flush against a surface still gets a
    /// hit. Rays are lengthened by the same amount, and hit distances subtract it again.
    /// </summary>
    const float skinWidth = 0.015f;
    
    private BoxCollider2D collider;
    private RaycastOrigins raycastOrigins;

    public CollisionInfo collisions;

    void Start() 
    {
        collider = GetComponent<BoxCollider2D>();
        CalculateRaySpacing();
    }

    public void Move(Vector3 velocity)
    {
        // Reset also copies the last slope angle into slopeAngleOld, which HorizontalCollision
        // compares against to detect the start of a new slope.
        collisions.Reset();
        UpdateRaycastOrigins();

        // The horizontal pass runs first because slope climbing rewrites velocity.y, which the
        // vertical pass then checks.
        if(velocity.x != 0)
            HorizontalCollision(ref velocity);
        if(velocity.y != 0)
            VerticalCollision(ref velocity);

        transform.Translate(velocity);
    }


    private void HorizontalCollision(ref Vector3 velocity)
    {
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;

        for (int i = 0; i < horizontalRayCount; i++)
        {
            // Rays start at the bottom corner on the side of motion and step upward by the
            // spacing; ray 0 is the lowest and is the only ray that can start a climb.
            Vector2 rayOrigin = (directionX == -1) ? 
                                raycastOrigins.bottomLeft : raycastOrigins.bottomRight;
            rayOrigin += Vector2.up * horizontalRaySpacing * i;

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, collisionMask);
            
            Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength,Color.red);

            if(hit)
            {
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);

                if(i == 0 && slopeAngle <= maxClimbAngle)
                {
                    float distanceToSlopeStart = 0;

                    // At the start of a new slope, the gap to the slope is removed before climbing
                    // and added back afterwards, so only the remaining movement follows the
                    // incline. Example: velocity.x 0.5, hit.distance 0.215, gap 0.2; the body
                    // climbs with 0.3 and then moves 0.2 flat.
                    if(slopeAngle != collisions.slopeAngleOld)
                    {
                        distanceToSlopeStart = hit.distance - skinWidth;
                        velocity.x -= distanceToSlopeStart * directionX;
                    }

                    ClimbSlope(ref velocity, slopeAngle);
                    velocity.x += distanceToSlopeStart * directionX;
                }

                // A wall, or any hit that is not being climbed, clamps x to the hit distance minus
                // the skin. rayLength is shortened so that later rays only register nearer hits,
                // leaving the nearest obstacle in effect.
                if(!collisions.climbSlope || slopeAngle > maxClimbAngle)
                {
                    velocity.x = (hit.distance - skinWidth) * directionX;
                    rayLength = hit.distance;

                    // When x is clamped during a climb, y is recomputed from the slope's tangent
                    // so the body stays on the slope line.
                    if (collisions.climbSlope)
                    {
                        velocity.y = Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad) *
                        Mathf.Abs(velocity.x);
                    }

                    collisions.left = (directionX == -1);
                    collisions.right = (directionX == 1);
                }
            }   
        }
    }

    void VerticalCollision(ref Vector3 velocity)
    {
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;
        for (int i = 0; i < verticalRayCount; i++)
        {
            Vector2 rayOrigin = (directionY == -1) ? 
                                raycastOrigins.bottomLeft : raycastOrigins.topLeft;
            // Adding velocity.x casts the vertical rays from where the horizontal pass will leave
            // the body.
            rayOrigin += Vector2.right * (verticalRaySpacing * i + velocity.x);

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, collisionMask);
            
            Debug.DrawRay(rayOrigin, Vector2.up * directionY * rayLength, Color.red);

            if(hit)
            {
                velocity.y = (hit.distance - skinWidth) * directionY;
                rayLength = hit.distance;

                // A vertical hit during a climb derives x back from the clamped y through the
                // tangent, so the move keeps to the slope angle.
                if(collisions.climbSlope)
                {
                    velocity.x = velocity.y / Mathf.Tan(collisions.slopeAngle * Mathf.Deg2Rad)
                    * Mathf.Sign(velocity.x);
                }

                collisions.below = (directionY == -1);
                collisions.above = (directionY == 1);
            }
        }
    }

    void ClimbSlope(ref Vector3 velocity, float slopeAngle)
    {
        float moveDistance = Mathf.Abs(velocity.x);
        // The horizontal distance is redistributed along the slope: y is sin times the distance
        // and x is cos times it. At 45° with distance 1, both come out near 0.707.
        float climbVelocityY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        // The climb only applies when the current y is not already larger, so a jump made on a
        // slope is not reduced.
        if(velocity.y <= climbVelocityY)       
        {
            velocity.y = climbVelocityY;
            velocity.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) *moveDistance * Mathf.Sign(velocity.x);

            // Climbing counts as grounded, so callers see below set while moving up a slope.
            collisions.below = true;
            collisions.climbSlope = true;
            collisions.slopeAngle = slopeAngle;
        }
    }

    void UpdateRaycastOrigins()
    {
        Bounds bounds = collider.bounds;
        // Expanding by minus twice the skin shrinks the box by one skin width on each side.
        bounds.Expand(skinWidth * -2); 

        raycastOrigins.bottomLeft = new Vector2(bounds.min.x, bounds.min.y);
        raycastOrigins.bottomRight = new Vector2(bounds.max.x, bounds.min.y);
        raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
        raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
    }

    void CalculateRaySpacing()
    {
        Bounds bounds = collider.bounds;
        bounds.Expand(skinWidth * -2);

        // At least two rays are used so the divisor is at least 1 and the rays reach both corners.
        // Example: height 1 with 4 rays gives a spacing of 0.333 and rays at 0, 0.333, 0.667 and
        // 1.
        horizontalRayCount = Mathf.Clamp(horizontalRayCount, 2, int.MaxValue);
        verticalRayCount = Mathf.Clamp(verticalRayCount, 2, int.MaxValue);

        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    private struct RaycastOrigins
    {
        public Vector2 topLeft;
        public Vector2 topRight;
        public Vector2 bottomLeft;
        public Vector2 bottomRight;
    }

    public struct CollisionInfo
    {
        public bool above;
        public bool below;
        public bool left;
        public bool right;

        public bool climbSlope;
        public float slopeAngle;
        public float slopeAngleOld;

        public void Reset()
        {
            above = below = false;
            left = right = false;
            climbSlope = false;

            // The old angle is kept before clearing, so the next horizontal pass can tell a
            // continuing slope from a new one.
            slopeAngleOld = slopeAngle;
            slopeAngle = 0.0f;
        }
    }

}
