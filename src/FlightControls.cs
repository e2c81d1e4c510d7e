/*
 * Each physics step it reads stick or touch input for one kite, nudges that input toward a second
 * kite's heading, and smooths it into a strength value. It then turns the input into a rotational
 * force and stores it in ForcesFromInput for other components to read. readInput must run first,
 * because alignDirection and evalInput both start from the InputAxes it writes. The force comes
 * from either a direction-based model or a torque model. A cooldown-gated pull flag is also
 * raised, and a three-finger touch reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This class evaluates the information gathered from FlightInfo to control the flight pitch
/// </summary>
[RequireComponent(typeof(FlightPattern))]
public class FlightControls : MonoBehaviour
{
    /// <summary>
    /// InputSchemeIndex selects which InputSchemes entry supplies the axis names. Touch input
    /// applies only when the index is 1 (left half of the screen) or 2 (right half).
    /// </summary>
    [Header("Input Information")]
    [Tooltip("Determines which Input Axes control this object")]
    [Range(0, 4)]
    public int InputSchemeIndex;
    public AxesNames[] InputSchemes;
    
    [Tooltip("How long one has to wait inpetween pulls")]
    public float TriggerCooldown;
    
    //Input variables
    [Header("Input Values")]
    [SerializeField]
    private Vector2 InputAxes;
    [SerializeField]
    private bool InIsPulled; //wether or not input registered a dash this frame
    private Vector2 InputDirection; //unit vector of input
    [SerializeField]
    private float InputMagnitude;
    /// <summary>
    /// Set to TriggerCooldown when a pull fires. It is reduced by the fixed step only on steps
    /// where it is still above zero.
    /// </summary>
    private float CooldownCounter; //counts down from a set value, cannot dash until cd is <=0


    [Header("Settings")]
    [Tooltip("Maximum angular velocity (deg / sec) attainable through input")]
    [SerializeField]
    private float MaxRotationSpeedFromInput;
    [SerializeField]
    private AnimationCurve DampeningByRotationSpeed;
    [SerializeField]
    public float MaxTorqueFromInput;
    [SerializeField]
    private AnimationCurve TorqueFactorFromInputStrength;

    [Header("Accesible Results")]
    public float InputStrength; // = current normalized magnitude of input 
    public Forces ForcesFromInput;
    /// <summary>
    /// readInput clears this flag at the start of its pull check, so it stays true for only the one
    /// step on which a pull fires.
    /// </summary>
    public bool TMP_TRIGGER_PULL; // = indicator of whether or not a dash was triggered

    /// <summary>
    /// These hold the screen positions where the current left or right touch began. Relative touch
    /// control measures vertical drag from them.
    /// </summary>
    public Vector2 touchFirstPosLeft;
    public Vector2 touchFirstPosRight;

    [Header("Direction Based Controls")]
    public bool UseDirectionBasedInput;
    [SerializeField]
    private float minInputStrength;
    [SerializeField]
    [Range(1f, 5f)]
    private float responsiveness;

    private FlightPattern FPOwn;
    private FlightInfo Info;

    private Rigidbody2D RBOwn;


    public GameObject otherKite;
    Vector2 prevInput = Vector2.zero;
    /// <summary>
    /// This is the fraction of screen height that gives full deflection in relative touch mode.
    /// With 0.05 on a 1000 px tall screen, a 50 px drag gives a full value before it is halved.
    /// </summary>
    public float relativeControllerSize = 0.05f;
    bool isRelativeControl = true;
    public float alignStrength = 0.4f;
    public Vector2 inputAxesRaw = Vector2.zero;

    void FixedUpdate()
    {
        readInput();
        // The copy is taken before alignDirection, so inputAxesRaw holds the player's input
        // without the alignment nudge.
        inputAxesRaw = InputAxes;
        alignDirection();
        evalInput();

        Forces FFNext = new Forces();

        if (UseDirectionBasedInput) {
            FFNext += evalDirectionBasedInput();
        }
        else {
            FFNext += evalNecessaryTorque();
        }

        // ForcesFromInput is replaced rather than added to, so input forces never build up across
        // steps.
        ForcesFromInput = FFNext;

        prevInput = InputAxes;
    }

    /// <summary>
    /// Builds InputAxes for this step: stick axes come first, and any matching touch overrides
    /// them. Scheme options then swap or invert the axes, and finally the pull flag and its
    /// cooldown are updated.
    /// </summary>
    private void readInput()
    {
        float ax = Mathf.Clamp(Input.GetAxis(InputSchemes[InputSchemeIndex].Horizontal), -1, 1);
        float ay = Mathf.Clamp(Input.GetAxis(InputSchemes[InputSchemeIndex].Vertical), -1, 1);

        // reset game on three-finger touch
        if (Input.touchCount == 3) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        // In relative mode, vertical drag from the touch's start sets both axes to half the
        // clamped drag, with the sign flipped. Example: 25 px up with a 50 px controller size
        // gives dy 0.5, then -0.5, so ax = ay = -0.25. If several touches match, the last one in
        // the loop wins.
        if (isRelativeControl) {
            for (int i = 0; i < Input.touchCount; i++) {
                if (Input.GetTouch(i).position.x < Screen.width / 2f && InputSchemeIndex == 1) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        touchFirstPosLeft = Input.GetTouch(i).position;
                    }

                    float relativeScreenSize = Screen.height * relativeControllerSize;

                    float dy = (Input.GetTouch(i).position.y - touchFirstPosLeft.y) / relativeScreenSize;

                    dy = Mathf.Clamp(dy, -1, 1);
                    dy *= -1;
                    ax = dy / 2;
                    ay = dy / 2;
                }

                if (Input.GetTouch(i).position.x > Screen.width / 2f && InputSchemeIndex == 2) {
                    if (Input.GetTouch(i).phase == TouchPhase.Began) {
                        touchFirstPosRight = Input.GetTouch(i).position;
                    }

                    float relativeScreenSize = Screen.height * relativeControllerSize;

                    float dy = (Input.GetTouch(i).position.y - touchFirstPosRight.y) / relativeScreenSize;

                    dy = Mathf.Clamp(dy, -1, 1);
                    dy *= -1;
                    ax = dy / 2;
                    ay = dy / 2;
                }
            }
        }
        else {

            // In absolute mode the touch height sets the value: y/height*2-1 maps the screen to
            // -1..1, and doubling then clamping saturates the outer quarters. Example: a touch at
            // three quarters height gives 0.5, then 1, then -1 after the sign flip.
            for (int i = 0; i < Input.touchCount; i++) {
                if (Input.GetTouch(i).phase == TouchPhase.Began) {
                    Debug.Log(Input.GetTouch(i).position);
                }

                if (Input.GetTouch(i).position.x < Screen.width / 2f && InputSchemeIndex == 1) {
                    float dy = Input.GetTouch(i).position.y / Screen.height * 2 - 1;
                    dy *= 2;
                    dy = Mathf.Clamp(dy, -1, 1);
                    dy *= -1;
                    ax = dy;
                    ay = dy;
                }
                if (Input.GetTouch(i).position.x > Screen.width / 2f && InputSchemeIndex == 2) {
                    float dy = Input.GetTouch(i).position.y / Screen.height * 2 - 1;
                    dy *= 2;
                    dy = Mathf.Clamp(dy, -1, 1);
                    dy *= -1;
                    ax = dy;
                    ay = dy;
                }
            }
        }

        // Swapping and inverting apply only to the torque model, because the direction model
        // treats InputAxes as a world direction compared with velocity.
        if (InputSchemes[InputSchemeIndex].SwitchAxis && !UseDirectionBasedInput) {
            float tmp = ax;
            ax = ay;
            ay = tmp;
        }

        if (InputSchemes[InputSchemeIndex].InvertVertical && !UseDirectionBasedInput) {
            ay = -ay;
        }

        InputAxes = new Vector2(ax, ay);
        // Any positive value on the Pull axis counts as a press.
        InIsPulled = Input.GetAxis(InputSchemes[InputSchemeIndex].Pull) > 0;

        TMP_TRIGGER_PULL = false;
        // The counter decreases only while it is positive. With TriggerCooldown 0.5 and a 0.02 s
        // step, a held pull fires again about 25 steps later.
        if (CooldownCounter <= 0)
        {
            if (InIsPulled) { //trigger Pull in FlightEffector
                TMP_TRIGGER_PULL = true;
                CooldownCounter = TriggerCooldown;
            }
        }
        else
        {
            CooldownCounter -= Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Adds a correction toward the other kite's heading, scaled by the size of the difference
    /// between the two direction vectors. It acts only when this kite's direction has the larger x.
    /// Both axes are pushed up when its y is lower or equal, and down when it is higher. Example:
    /// diff (0.2, -0.1) has magnitude ≈0.224, so with alignStrength 0.4 each axis gains ≈0.089.
    /// otherKite must carry a FlightInfo.
    /// </summary>
    private void alignDirection() {
        Vector3 diff = Info.DirGlobal - otherKite.GetComponent<FlightInfo>().DirGlobal;
        float multiplier = 1;

        if (Application.platform == RuntimePlatform.Android) {
            multiplier = 1f;
        }
        if (diff.x > 0) {
            if (diff.y <= 0) {
                InputAxes += new Vector2(1, 1) * alignStrength * multiplier * diff.magnitude;
            }
            if (diff.y > 0) {
                InputAxes -= new Vector2(1, 1) * alignStrength * multiplier * diff.magnitude;
            }
        }
    }

    /// <summary>
    /// InputStrength jumps straight up to a larger magnitude, capped at 1, but falls by only 10% of
    /// the gap per step. From 1 with no input it reads 0.9, then 0.81, and so on, and it is snapped
    /// to 0 once it drops below 0.001.
    /// </summary>
    private void evalInput()
    {
        InputDirection = InputAxes.normalized;
        InputMagnitude = InputAxes.magnitude;
        //Strength of input in 0..1
        if (InputMagnitude > InputStrength)
            InputStrength = Mathf.Clamp01(InputMagnitude);
        else
            InputStrength = Mathf.Lerp(InputStrength, InputMagnitude, 0.1f);
        if (InputStrength < 0.001f) { InputStrength = 0; }
    }

    /// <summary>
    /// The torque model starts from the vertical axis and scales it by the strength curve and
    /// MaxTorqueFromInput. It is then scaled again by a curve of how far the current spin is below
    /// MaxRotationSpeedFromInput. When the request opposes the current spin, that spin is cancelled
    /// as well: rotAcc 10 against a spin of -30 becomes 40.
    /// </summary>
    private Forces evalNecessaryTorque()
    {
        float rotAcc = InputAxes.y;
        rotAcc *= TorqueFactorFromInputStrength.Evaluate(InputStrength);
        rotAcc *= MaxTorqueFromInput;

        // affFactor is 1 when the kite is not rotating and 0 at or above the limit. Example: a
        // spin of 90 with a limit of 180 gives 0.5.
        float affFactor = 1 - Mathf.Clamp01(Mathf.Abs(Info.RotationSpeedCurrent) / MaxRotationSpeedFromInput);
        rotAcc *= DampeningByRotationSpeed.Evaluate(affFactor);

        //reset current prerotation to allow changes: rotAcc + (-currPrerot)
        if ((rotAcc > 0 && Info.RotationSpeedCurrent < 0) || (Info.RotationSpeedCurrent > 0 && rotAcc < 0))
            rotAcc += -Info.RotationSpeedCurrent;

        return new Forces(rotAcc);
    }

    /// <summary>
    /// The direction model steers only when strength exceeds minInputStrength. The signed angle
    /// from velocity to input is clamped to ±15·responsiveness degrees, then scaled by
    /// responsiveness, speed and the squared step. Example: responsiveness 2 and an angle of 50
    /// clamped to 30, with speed 10 and step 0.02, give 30·2·10·0.0004 = 0.24.
    /// </summary>
    private Forces evalDirectionBasedInput()
    {
        float rA = 0;
        if (InputStrength > minInputStrength) {
            float deltaAngletmp = Vector2.SignedAngle(Info.VGlobal, InputAxes);
            deltaAngletmp = Mathf.Clamp(deltaAngletmp, -15 * responsiveness, 15 * responsiveness);
            rA = deltaAngletmp * responsiveness * Info.Speed * Mathf.Pow(Time.fixedDeltaTime, 2f);
        }

        return new Forces(rA);
    }

    /// <summary>
    /// FixedUpdate relies on Info being cached here.
    /// </summary>
    private void OnEnable()
    {
        Info = GetComponent<FlightInfo>();
        FPOwn = GetComponent<FlightPattern>();

        RBOwn = GetComponent<Rigidbody2D>();


    }
}
