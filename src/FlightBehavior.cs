/*
 * Computes a body's flight physics each FixedUpdate from the FlightPattern, FlightInfo and
 * optional FlightControls on the same object. Lift, gravity and a self-orienting torque are summed
 * into a Forces value, and input then limits and adds torque. The total is scaled by mass and
 * applied. Linear and angular drag targets are smoothed each step and written to the Rigidbody2D
 * last. Unity's own gravity is switched off, so the gravity computed here is the only gravity the
 * body gets.
 */
using UnityEngine;

[RequireComponent(typeof(FlightPattern))]
public class FlightBehavior : MonoBehaviour
{

    #region Public Editor Tweaking
    /// <summary>
    /// When set, lift is skipped and the body gets plain gravity. Input torque is also dropped when
    /// the body lies outside DownwardsConeAngle from straight down and the input has the same sign
    /// as that angle.
    /// </summary>
    [SerializeField] public bool FreeFall;
    [SerializeField] private float DownwardsConeAngle;

    [Header("Stabilization")]
    public bool preventTippingOver;
    [SerializeField] bool reduceMomentumJumps;

    [Tooltip("Linear factor to in/decrease the force trying to turn the object towards where it's moving.")]
    public float orientationFactor;
    [Tooltip("Controlls how freely the object is allowed to rotate. \n0 -> min angular drag, 1 -> max angular drag \n(value is set by script)")][Range(0,1)]
    public float AngularDragControl;
    public float AngularDragMin;
    public float AngularDragMax;
    [Tooltip("Maps AngularDragControl to AngularDragMax. \n AngularDrag = ((1 - eval) * ADMin) + (eval * ADMax)")]
    public AnimationCurve AngularDragCurve;


    [Header("Air Resistance")]
    public float LinearDragAtRest;
    public float LinearDragAtMaxSpeed;
    public AnimationCurve LinearDragFactorBySpeed;
    public AnimationCurve LinearDragFactorByAngle;

    [Tooltip("(value is set by script)")]
    public float LinearDrag;

    [Header("Lift and Gravity Handling")]
    public float MaxLiftForce;
    [Tooltip("f: local forward speed -> amount of generated lift force \n speed: 0 = rest, 1 = Info.CruiseSpeed \n lift: 0 = nothing, 1 = GravityAmount")]
    public AnimationCurve LiftForceFromSpeed;
    [Tooltip("The Gravity this object experiences. \nValue is retrieved from Physics2D.Gravity")]
    [SerializeField] Vector2 Gravity;
    #endregion

    #region private state
    Vector2 GravityDirection;
    float GravityAmount;

    float AngularDragFromOrientation;
    float AngularDragFromSpeed;
    float AngularDragFromFlightPattern;
    float AngularDragFromInput;

    float MomentumGain;
    float MomentumUse;
    float momentum;
    #endregion

    #region  getting relevant state
    FlightControls Controls;
    FlightPattern FPOwn;
    FlightInfo Info;
    Rigidbody2D RBOwn;
    #endregion

    #region init
    private void OnEnable()
    {
        Controls = GetComponent<FlightControls>();
        FPOwn = GetComponent<FlightPattern>();
        Info = GetComponent<FlightInfo>();
        RBOwn = GetComponent<Rigidbody2D>();

        Gravity = Physics2D.gravity;
        GravityDirection = Gravity.normalized;
        GravityAmount = Gravity.magnitude;

        // evalLiftAndGravityForce adds gravity itself; leaving the engine's gravity on would apply
        // it twice.
        RBOwn.gravityScale = 0; //we count in all the necessary forces
    }
    #endregion

    #region main update loop
    private void FixedUpdate()
    {
        Forces forcesCalculated = new Forces();
        forcesCalculated += evalLiftAndGravityForce();
        forcesCalculated += evalOrientation();

        // Drag targets are only computed here. They reach the body in applyDrag, after the forces
        // are added.
        evalLinearDrag();
        evalAngularDrag();

        //user controlled forces
        if (Controls != null)
        {
            forcesCalculated = applyInput(forcesCalculated);
        }


        //apply forces
        forcesCalculated *= RBOwn.mass; //I assume forces are configured as if mass is 1
        RBOwn.AddForce(forcesCalculated.Linear);
        RBOwn.AddTorque(forcesCalculated.Angular);

        applyDrag();
    }
    #endregion

    #region input related evaluation
    private Forces applyInput(Forces passive)
    {
        AngularDragFromInput = 0;

        // Input torque as a fraction of its maximum, so it can be scaled down and rebuilt at the
        // end.
        float TorqueCors = Controls.ForcesFromInput.Angular / Controls.MaxTorqueFromInput;

        // The formula puts straight down at 270 degrees, where the angle is 0. At orientation 45
        // the angle is 135, and at 300 it is 30.
        if (FreeFall)
        {
            //get angle to new absolute downwards vector
            float signedAngleToDown = (Info.OrientationDegCurrent < 90) ? 
                (90 + Info.OrientationDegCurrent) : //left side -> counter-clockwise
                (Info.OrientationDegCurrent - 270); //right side -> clockwise
            if (Mathf.Abs(signedAngleToDown) > DownwardsConeAngle && Mathf.Sign(TorqueCors) == Mathf.Sign(signedAngleToDown))
            {
                TorqueCors = 0;
            }
        }else if (preventTippingOver)
        {
            float cutoffCone = 0.25f;
            float factor = 1;

            
            // This applies only within 0.25 of 0.5, and only to input whose sign opposes the
            // offset from 0.5. The offset gets a 0.05 dead zone, is rescaled over the cone and
            // eased. For example, -0.15 gives 0.1575-0.05=0.1075, then /0.25=0.43, keeping
            // 1-0.57²≈0.675 of the torque. An offset under about 0.048 removes the torque
            // entirely.
            if (Mathf.Abs(Info.OrientationSignedNormalized - 0.5f) < cutoffCone)
            {
                factor = (Info.OrientationSignedNormalized - 0.5f);

                if(factor * TorqueCors < 0)
                {
                    float _GiveAWayDist = 0.05f;
                    factor = Mathf.Clamp01(Mathf.Abs(factor) * (1 + _GiveAWayDist) - _GiveAWayDist);

                    factor = Mathf.Abs(factor / cutoffCone);
                    TorqueCors *= (1-Mathf.Pow(1-factor, 2));
                }


            }
        }


        // In direction-based mode, the velocity vector itself is rotated each step by the input
        // torque read as degrees. Otherwise an impulse steers momentum toward Info.DirGlobal,
        // scaled by the squared input strength and orientationFactor.
        if (Controls.UseDirectionBasedInput)
        {
            if(TorqueCors != 0)
                RBOwn.velocity = Quaternion.Euler(0,0, TorqueCors * Controls.MaxTorqueFromInput) * RBOwn.velocity;
        }
        else
        {
            float influenceMult = Mathf.Pow(Controls.InputStrength, 2) * orientationFactor;
            Forces redirect = redirectMomentumTowardsNose() * influenceMult;
            RBOwn.AddForce(redirect.Linear * RBOwn.mass, ForceMode2D.Impulse);
        }

        // The limited fraction is turned back into torque and added in both modes.
        return passive + new Forces(TorqueCors * Controls.MaxTorqueFromInput);
    }
    #endregion

    #region Evaluation

    #region Lift
    private Forces evalLiftAndGravityForce()
    {
        if (FreeFall)
        {
            return new Forces(Gravity);
        }

        //lift
        float SpeedVlocal = LiftForceFromSpeed.Evaluate(Info.VLocal.x / Info.CruiseSpeed);
        float LiftForce = SpeedVlocal * FPOwn.PatternNormalized.Glide;
        Vector2 LiftInfluence = transform.up * LiftForce * MaxLiftForce;

        //gravity

        float[] weights = {1,0,
                           0.1f,0,
                           0.25f,0,
                           1,0,
                           1,0,
                           0.5f,0};

        weights[1] = FPOwn.PatternNormalized.Rest;
        weights[3] = FPOwn.PatternNormalized.Glide;
        weights[5] = FPOwn.PatternNormalized.Climb;
        weights[7] = FPOwn.PatternNormalized.NoseDive;
        weights[9] = FPOwn.PatternNormalized.Fall;
        weights[11] = FPOwn.PatternNormalized.Tumble;


        float influence = Math01.RMEXP_Weighted(2, weights); 
            influence = 1 - Mathf.Pow(FPOwn.Pattern.Glide,2);
        // The influence actually used is 1 minus the squared raw Glide value: Glide 0.5 leaves
        // 0.75 of gravity, and Glide 1 removes it.
        Vector2 GravityForces = GravityDirection * GravityAmount * influence;


        return new Forces(LiftInfluence + GravityForces);
    }
    #endregion

    private Forces evalOrientation()
    {
        // diff is the angle from the local x axis to Info.VLocal. Its clamped per-step share minus
        // last step's rotation gives a rate, e.g. 90° at a 0.02 step with no prior rotation gives
        // 1.8/0.02=90. Both terms divided by 180 (here 0.5 each) are combined and scaled by
        // orientationFactor and SpeedNonLinear, so the torque grows with speed.
        float diff = Vector2.SignedAngle(Vector2.right, Info.VLocal);
        float diffClamped = (Mathf.Clamp(diff, -120, 120) * Time.fixedDeltaTime);
        float diffApplied = (diffClamped - Info.RotationLastSigned) / Time.fixedDeltaTime;
        diffApplied = Mathf.Clamp(diffApplied, -180, 180);
        float angularForce = Math01.RMQ_Normalized(new float[]{diff /180f, diffApplied / 180f}) * orientationFactor * Info.SpeedNonLinear;

        return new Forces(angularForce);
    }

    private Forces redirectMomentumTowardsNose()
    {
        // Returns the difference between Info.DirGlobal and the velocity direction, times a speed
        // capped at 4. With reduceMomentumJumps that speed is scaled by 1-(1-dot)^4, with dot
        // clamped to 0..1. A turn of 90° or more then gives nothing, and dot 0.5 keeps 0.9375.
        float maxSpeed = 4;

        maxSpeed = Mathf.Min(maxSpeed, Info.Speed);


        Vector2 curDir = Info.VGlobal.normalized;
        Vector2 nextDir = Info.DirGlobal;

        Vector2 change = nextDir - curDir;

        if (reduceMomentumJumps)
        {
            float curveUp = Mathf.Clamp01(Vector2.Dot(nextDir, curDir));
            maxSpeed *= (1 - Mathf.Pow(1 - curveUp, 4));
        }

        return new Forces(change * maxSpeed);
    }


    #region gaining speed from burn when diving or losing it by burning speed during climbing
    private Forces evalMomentum()
    {

        MomentumGain = 10;
        MomentumUse = 15;

        float loseBoost = 0.25f;
        float maxMomentum = 10;

        Vector2 BoostMomentum = Vector2.zero;
        FPIndicators pn = FPOwn.PatternNormalized;
        float gainMomentum = MomentumGain * Mathf.Pow(pn.NoseDive, 2) * Info.SpeedPerMax * Time.fixedDeltaTime;
        float momentumUseMult = Mathf.Min(loseBoost, Mathf.Clamp01(1 - Info.SpeedPerMax)) * Mathf.Max(pn.Climb, pn.Glide);
        float momentumUseFactor = MomentumUse * momentumUseMult * Time.fixedDeltaTime;
        if(momentumUseFactor > momentum)
        {
            momentumUseFactor = momentum;
            momentumUseMult = momentumUseFactor / (MomentumUse * Time.fixedDeltaTime);
        }

        momentum += (gainMomentum - momentumUseFactor);
        momentum = Mathf.Min(maxMomentum, momentum); //customization allowed

        momentum = Math01.RMEXP_Weighted(4, new float[]{ momentum, pn.NoseDive,
                                                            momentum, pn.Climb,
                                                            momentum, pn.Glide,
                                                            0, pn.Rest,
                                                            momentum * (1 - 0.5f * Time.fixedDeltaTime), pn.Fall, //dynamic burn off
                                                            momentum * (1 - 2f * Time.fixedDeltaTime), pn.Tumble //quite fast burn off to prevent damaging the player unexpectedly too much
                                            });

        BoostMomentum = Info.VGlobal.normalized * momentumUseMult * Info.MaxSpeed;
        LogSingle("spe " + Info.Speed + "mom " + momentum.ToString("0.00") + " | + " + (gainMomentum / Time.fixedDeltaTime).ToString("0.000") + " | - " + (momentumUseFactor / Time.fixedDeltaTime).ToString("0.000"));

            return new Forces(BoostMomentum);

    }
    #endregion

    #region How Linear Drag Behaves
    private void evalLinearDrag()
    {
        //evaluate speed
        float v= LinearDragFactorBySpeed.Evaluate(Info.SpeedPerMax);
        v *= LinearDragAtMaxSpeed; //drag should be 0 at rest and linear to 1 at max speed

        //floatangle 
        float k = LinearDragFactorByAngle.Evaluate(Mathf.Abs(Info.DirVelMatch));
        v *= k;

        //floatstate
        v = Math01.RMEXP_Weighted(1, new float[]{   v, FPOwn.PatternNormalized.Glide,
                                                        v, FPOwn.PatternNormalized.Fall,
                                                        v, FPOwn.PatternNormalized.NoseDive,
                                                        0.5f * v, FPOwn.PatternNormalized.Climb,
                                                                  LinearDragAtRest, FPOwn.PatternNormalized.Rest});

        // Moving 10% toward the target each physics step smooths drag changes.
        LinearDrag = Mathf.Lerp(LinearDrag, v, 0.1f);
    }
    #endregion

    #region How Angular Drag Behaves
    private void evalAngularDrag()
    {
        // Facing along the motion with 0.8 gives 0.64. Facing against it with -0.8 is halved to
        // 0.4 and squared to 0.16, so it adds less drag.
        AngularDragFromOrientation = (Info.DirVelMatch > 0) ? Info.DirVelMatch : Info.DirVelMatch * -0.5f;
        AngularDragFromOrientation = Mathf.Pow(AngularDragFromOrientation, 2);


        AngularDragFromSpeed = Info.SpeedNonLinear;

        AngularDragFromFlightPattern = (Math01.RMQ_Normalized_Weighted(new float[]{
                                                                                    0, FPOwn.Pattern.Rest,
                                                                                    0.5f, FPOwn.Pattern.Glide,
                                                                                    0.5f, FPOwn.Pattern.NoseDive,
                                                                                    0, FPOwn.Pattern.Tumble 
                                                                                    }));


        // The sources are weighted 4, 0.5, 1 and by input strength; without Controls the input
        // term weighs 0.
        float AngularDrag = Math01.RMQ_Normalized_Weighted(new float[]
                                {
                                    AngularDragFromOrientation, 4,
                                    AngularDragFromSpeed, 0.5f,
                                    AngularDragFromFlightPattern, 1,
                                    AngularDragFromInput, Controls != null ? Controls.InputStrength : 0
                                });

        // AngularDragControl moves 20% toward the result per step. In applyDrag, AngularDragCurve
        // maps it to a point between AngularDragMin and AngularDragMax.
        AngularDragControl = Mathf.Lerp(AngularDragControl, AngularDrag, 0.2f);
    }
    #endregion

    #region Actually applying drag forces
    private void applyDrag()
    {
        float AngularDrag = AngularDragCurve.Evaluate(AngularDragControl);
        // A curve value of 0 gives AngularDragMin and 1 gives AngularDragMax. With min 1, max 5
        // and value 0.25, drag is 2.
        RBOwn.angularDrag = (1-AngularDrag) * AngularDragMin + AngularDrag * AngularDragMax;
        RBOwn.drag = LinearDrag;
    }
    #endregion

    #endregion

    #region Utility
    void LogSingle(string s)
    {
        if(Info.ID % 2 == 0)
            Debug.Log(s);
    }
    #endregion
}
#region Structs
/// <summary>
/// Each operator builds a new value. Adding a Vector2 or a float changes only the linear or only
/// the angular part, and multiplying scales both.
/// </summary>
public struct Forces
{
    public readonly Vector2 Linear;
    public readonly float Angular;
    public Forces(Vector2 linear) : this(linear, 0) { }
    public Forces(float angular) : this(Vector2.zero, angular) { }
    public Forces(Vector2 linear, float angular)
    {
        this.Linear = linear;
        this.Angular = angular;
    }

    public static Forces operator +(Forces lhs, Forces rhs)
    {
        return new Forces(lhs.Linear + rhs.Linear, lhs.Angular + rhs.Angular);
    }
    public static Forces operator +(Forces lhs, Vector2 rhs)
    {
        return new Forces(lhs.Linear + rhs, lhs.Angular);
    }
    public static Forces operator +(Forces lhs, float rhs)
    {
        return new Forces(lhs.Linear, lhs.Angular + rhs);
    }


    public static Forces operator *(Forces lhs, float rhs)
    {
        return new Forces(lhs.Linear * rhs, lhs.Angular * rhs);
    }
}
#endregion
