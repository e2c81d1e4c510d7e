/*
 * Bird that flies in repeating arcs above a floor height. Start applies a rightward and an upward
 * force under flyingGravity. Whenever the bird drops to that height, continuousMovement lifts it
 * slightly and pushes it up again, until it is knocked.
 */
using UnityEngine;

public class LongWing : Bird
{
    [Header("Long Wing Variables")]
    [Tooltip("Determines the height and length of one flight cycle")]
    public float verticalSpeed = 40f;
    [Tooltip("The height at which the flight cycle resets")]
    public float height;
    [Tooltip("Gravity applied during flight cycle")]
    public float flyingGravity = 1.0f;


    protected override void Start()
    {
        base.Start();
        // A height of 0 means the starting y is used; base.Start has already applied the first
        // forces.
        if (height == 0)
        {
            height = transform.position.y;
        }
    }
    public override void initialMovement()
    {
       
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed * 10, 0));
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, verticalSpeed * 10));
        gameObject.GetComponent<Rigidbody2D>().gravityScale = flyingGravity;
    }


    public override void continuousMovement()
    {
        if (transform.position.y <= height)
        {
            // Lifting 0.1 above the floor keeps the check from firing again on the next step; z is
            // reset to 0.
            transform.position = new Vector3(transform.position.x, height + .1f, 0);
            // Four times the start factor: verticalSpeed 40 gives 1600.
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, verticalSpeed*40));
        }
    }
}
