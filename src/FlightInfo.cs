/*
 * Each physics step it samples the Rigidbody2D and transform and publishes derived flight data as
 * public fields for other components. This covers world and local velocity, speed ratios,
 * acceleration, heading, orientation and spin, plus how well heading and acceleration line up with
 * velocity. Velocity and heading from the previous step are kept so that acceleration and per-step
 * rotation can be taken as differences.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class FlightInfo : MonoBehaviour
{
    // general
    private FlightPattern FPOwn;
    private FlightBehavior FBOwn;
    private FlightControls Controls;
    /// <summary>
    /// Every instance takes the next value of a shared static counter when it is constructed. The
    /// counter starts at -1, so the first instance gets ID -1, the next gets 0, and so on.
    /// </summary>
    private static int NEXTID = -1;
    public readonly int ID = NEXTID++;

    // HUD Stuffs
    public Vector2 textOffset = Vector2.zero;


    [Header("Control Values")]
    [Tooltip("Desired maximum speed.")]
    [Range(0.001f, 100f)]
    public float MaxSpeed;
    [Tooltip("Min speed at which lift cancels out gravity \n(= speed at which one can fly horizontally without losing altitude)")]
    [Range(0f, 50f)]
    public float CruiseSpeed;

    [Header("Orientation Data")]
    [Tooltip("current direction of the object in world space (normalized)")]
    public Vector2 DirGlobal = Vector2.zero;
    [Tooltip("world space rotation around z in euler angles")]
    public float OrientationDegCurrent;
    [Tooltip("world space rotation in range (-1,1] \n(<=> (-180 deg, 180 deg])")]
    public float OrientationSignedNormalized;
    [Tooltip("rotation of the object around the z axis since the last frame \n(range -180, 180)")]
    public float RotationLastSigned;
    [Tooltip("current rotation in degree per second")]
    public float RotationSpeedCurrent;
    private Vector2 LastDirGlobal = Vector2.zero; //for evaluating rotation


    [Header("Velocity Data")]
    [Tooltip("Current Speed")]
    public float Speed;
    [Tooltip("Current percentage of the maximum speed \n (Range 0, physically possible max speed / MaxSpeed)")]
    public float SpeedPerMax;
    [Tooltip("Current percentage of the cruise speed \n (Range 0, ~~MaxSpeed/CruiseSpeed)")]
    public float SpeedPerCruise;
    [Tooltip("A skewed measure of the current speed. \n Range(0,1) \n Rest   -> 0 \n Cruise -> ~0.5f (> 0.5f) \n Max Sp -> 1")]
    public float SpeedNonLinear;
    [Tooltip("Current world space velocity")]
    public Vector2 VGlobal = Vector2.zero;
    [Tooltip("Current local space velocity")]
    public Vector2 VLocal = Vector2.zero;
    private Vector2 LastVGlobal = Vector2.zero; //for evaluating acceleration
    private Vector2 LastVLocal = Vector2.zero; //for evaluating acceleration

    [Header("Acceleration Data")]
    public Vector2 AccGlobal = Vector2.zero;
    public Vector2 AccLocal = Vector2.zero;

    [Header("Meta Data")]
    [Tooltip("indicates how much the current direction matches the velocity")]
    [Range(-1f, 1f)]
    public float DirVelMatch = 1;
    [Tooltip("indicates how much the current acceleration matches the velocity")]
    [Range(-1f, 1f)]
    public float AccVelMatch = 1;

    private Rigidbody2D RBOwn;

    private void FixedUpdate()
    {
        LastVGlobal = VGlobal;
        LastVLocal = VLocal;

        VGlobal = RBOwn.velocity;
        // Projecting velocity onto the transform's right and up axes gives its components along
        // the body's own x and y.
        VLocal = new Vector2(Vector2.Dot(transform.right, RBOwn.velocity),
                             Vector2.Dot(transform.up, RBOwn.velocity));

        Speed = VGlobal.magnitude;
        SpeedPerMax = Speed / MaxSpeed;
        SpeedPerCruise = Speed / CruiseSpeed;
        // This averages the two clamped ratios. With cruise speed 5 and max speed 20, a speed of 5
        // gives (0.25 + 1) / 2 = 0.625, and a speed of 20 gives 1.
        SpeedNonLinear = (Mathf.Clamp01(SpeedPerMax) + Mathf.Clamp01(SpeedPerCruise)) / 2;



        // Acceleration is the velocity change over one fixed step. On the first step it is
        // measured against zero.
        AccGlobal = (VGlobal - LastVGlobal) / Time.fixedDeltaTime;
        AccLocal = (VLocal - LastVLocal) / Time.fixedDeltaTime;

        LastDirGlobal = DirGlobal;
        DirGlobal = transform.right.normalized;
        OrientationDegCurrent = transform.rotation.eulerAngles.z; //[0..360)...
        // Example: 270 deg gives 1.5, which is shifted to -0.5 (that is, -90 deg). 180 deg stays
        // at 1.
        OrientationSignedNormalized = (OrientationDegCurrent % 360) / 180; //[0..360) % 360 -> [0..360] / 180 -> [0..2]... 
        if (OrientationSignedNormalized > 1) //[0..2] -> (-1..1]
            OrientationSignedNormalized -= 2;

        // The result is in degrees and is positive for counter-clockwise turns.
        RotationLastSigned = Vector2.SignedAngle(LastDirGlobal, DirGlobal);
        RotationSpeedCurrent = RBOwn.angularVelocity;

        // This is the cosine between heading and velocity. At rest the normalized velocity is
        // zero, so it reads 0.
        DirVelMatch = Vector2.Dot(DirGlobal, VGlobal.normalized);
        AccVelMatch = Vector2.Dot(AccGlobal.normalized, VGlobal.normalized);
    }

    private void Update()
    {
    }

    void OnEnable()
    {
        RBOwn = GetComponent<Rigidbody2D>();
        FPOwn = GetComponent<FlightPattern>();

        FBOwn = GetComponent<FlightBehavior>();


        Controls = GetComponent<FlightControls>();

        // Even IDs mirror their HUD text to the other side at half the distance, so an x offset of
        // 2 becomes -1.
        if (ID % 2 == 0) {
            textOffset.x *= -0.5f;
        }
    }
}
