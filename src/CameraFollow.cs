/*
 * Moves the camera each frame toward the midpoint of two targets. It adds a smoothed look-ahead
 * toward their average velocity and a random rumble that grows with speed. Both targets need a
 * Rigidbody2D, and the camera keeps its own z.
 */
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class CameraFollow : MonoBehaviour
{
    public Transform target1, target2;
    Transform TRown;

    [Header("Look Ahead Options:")]
    public bool enableLookAhead = true;
    [Tooltip("How much the camera will shift at max.")]
    public float lookAheadMaximumX = 30;
    public float lookAheadMaximumY = 15;
    [Tooltip("At which speed the camera will shift at max.")]
    public float lookAheadMaximumSpeed = 50;
    public float lookAheadSmoothing = 10;
    [Tooltip("Camera shift, ranges from 0..1 .")]
    public AnimationCurve lookAhead;
    public float Sensitivity = 1; // how fast the camera will catch up
    Vector2 lastLookAheadOffset = Vector2.zero;

    [Header("Screen Rumble Options:")]
    public bool enableScreenRumble = true;
    public AnimationCurve screenRumble;
    public float screenRumbleMax = 5;
    public float screenRumbleMaximumSpeed = 50;



    // Use this for initialization
    void Start()
    {
        TRown = transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 avgVelocity = (target1.GetComponent<Rigidbody2D>().velocity + target2.GetComponent<Rigidbody2D>().velocity) / 2;
     
        Vector2 lookAheadOffset = Vector2.zero;
        if (enableLookAhead)
        {
            // The look-ahead scale is the curve evaluated at average speed over
            // lookAheadMaximumSpeed. The x and y reach differ: moving straight right at a curve
            // value of 1 shifts 30 on x and 0 on y.
            float speedShifting = lookAhead.Evaluate(avgVelocity.magnitude / lookAheadMaximumSpeed);
            lookAheadOffset = new Vector2(avgVelocity.normalized.x * lookAheadMaximumX, avgVelocity.normalized.y * lookAheadMaximumY) * speedShifting;
            lookAheadOffset = Vector2.Lerp(lastLookAheadOffset, lookAheadOffset, lookAheadSmoothing * Time.deltaTime);
            lastLookAheadOffset = lookAheadOffset;
        }


        Vector2 rumbleOffset = Vector2.zero;
        if (enableScreenRumble)
        {
            float maxSpeedMultiplier = screenRumble.Evaluate(avgVelocity.magnitude / screenRumbleMaximumSpeed);
            // Each rumble axis is random in 0..1, so the shake only pushes up and right, never
            // down or left.
            rumbleOffset = new Vector2(Random.value, Random.value) * screenRumbleMax * maxSpeedMultiplier;
        }
        Vector3 camTarg = target1.position + (target2.position - target1.position) / 2;
        // Lerping by deltaTime times Sensitivity closes a fraction of the gap each frame instead
        // of snapping to the target.
        TRown.position = Vector3.Lerp(TRown.position, new Vector3(camTarg.x,camTarg.y,TRown.position.z) + (Vector3) lookAheadOffset + (Vector3)rumbleOffset, Time.deltaTime * Sensitivity);
    }
}
