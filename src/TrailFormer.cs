/*
 * Each frame, sets the trail's width from the player's last rotation and its lifetime from the
 * player's speed. Both are relative to the values the TrailRenderer had at start.
 */
using UnityEngine;

public class TrailFormer : MonoBehaviour
{
    public GameObject player;
    FlightInfo flightInfo;

    float initialWidthMultiplier = 3;
    [Header("Rotation Influence:")]
    public float rotationInfluence = 3;
    public float maxWidthMultiplier = 20;

    float initialTimeValue = 2;
    public float velocityMultiplier = 3;

    [Header("Velocity Influence:")]
    public AnimationCurve velocityInfluence;
    public float maxVelocityForInfluence = 30;

    // Use this for initialization
    void Start()
    {
        initialWidthMultiplier = GetComponent<TrailRenderer>().widthMultiplier;
        initialTimeValue = GetComponent<TrailRenderer>().time;

        flightInfo = player.GetComponent<FlightInfo>();
    }

    // Update is called once per frame
    void Update()
    {
        float rot = Mathf.Abs(flightInfo.RotationLastSigned);
        // Width is the start width times |rotation| times rotationInfluence, capped at
        // maxWidthMultiplier. A start width of 3, rotation 0.5 and influence 3 give 4.5.
        float widthMult = initialWidthMultiplier * rot * rotationInfluence;
        if (widthMult > maxWidthMultiplier)
            widthMult = maxWidthMultiplier;
        GetComponent<TrailRenderer>().widthMultiplier = widthMult;

        GetComponent<TrailRenderer>().time = initialTimeValue * velocityMultiplier * velocityInfluence.Evaluate(player.GetComponent<Rigidbody2D>().velocity.magnitude / maxVelocityForInfluence);
    }
}
