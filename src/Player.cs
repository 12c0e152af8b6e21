/*
 * Drives the Controller2D each frame from keyboard input, with gravity and jump speed derived from
 * a jump height and a time to apex. Update clears vertical velocity after ground or ceiling
 * contact, applies a jump on Space only while grounded, eases x toward the target speed and adds
 * gravity. It then passes this frame's displacement, velocity times deltaTime, to controller.Move.
 */
using UnityEngine;
[RequireComponent (typeof(Controller2D))]
public class Player : MonoBehaviour
{
    public float jumpHeight = 4f;
    public float timeToJumpApex = 0.4f;

    private float accelerationTimeAirborne = 0.2f;
    private float accelerationTimeGrounded = 0.1f;

    private float moveSpeed = 10;

    private float gravity;
    private Vector3 velocity;
    private float jumpVelocity;
    private float hInput;
    private float velocityXSmoothing;

    private Controller2D controller;

    private void Start() {
        controller = GetComponent<Controller2D>();

        // From h = g·t²/2 it follows that g = 2h/t². With the defaults 4 and 0.4, gravity is
        // -8/0.16 = -50 and jumpVelocity is 50·0.4 = 20.
        gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        print("Gravity " + gravity + " Jump Velocity " + jumpVelocity);
    }

    void Update()
    {      
        Move(Input.GetAxisRaw("Horizontal"));

        // These flags come from the previous frame's Move; zeroing y keeps gravity from building
        // up while the body rests on the ground or presses into a ceiling.
        if(controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
        }

		Vector2 input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

		if (Input.GetKeyDown (KeyCode.Space) && controller.collisions.below)
        {
            velocity.y = jumpVelocity;
        }
        
        float targetVelocityX = input.x * moveSpeed;
        // The smoothing time is 0.1 s on the ground and 0.2 s in the air, so direction changes are
        // slower while airborne.
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing ,
                (controller.collisions.below)?accelerationTimeGrounded:accelerationTimeAirborne);
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
    }

    /// <summary>
    /// Sets horizontal velocity directly from input times moveSpeed, with no smoothing; an input of
    /// -1 gives -10.
    /// </summary>
    public void Move(float horizontalInput)
    { velocity.x = horizontalInput*moveSpeed; }

    public void StartMoving(float horizontalInput)
    { hInput = horizontalInput; }
}
