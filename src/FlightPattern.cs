/*
 * Each physics step it rates the current motion on six fuzzy indicators using data from
 * FlightInfo. First the stored values decay through the IndicatorDecay curve. Then each evaluator
 * blends a fresh estimate into its own field. Finally the fields are packed into an immutable
 * FPIndicators snapshot, together with a copy scaled so the largest value is 1.
 */
using UnityEngine;

/// <summary>
/// A read-only snapshot of the indicators, with index order 0–5 matching the field order.
/// </summary>
public struct FPIndicators
{
    public readonly float Rest, Glide, NoseDive, Climb, Fall, Tumble;

    /// <summary>
    /// The array needs at least six elements; a shorter one throws IndexOutOfRangeException.
    /// </summary>
    internal FPIndicators(float[] i)
    : this(i[0], i[1], i[2], i[3], i[4], i[5]) { }

    /// <summary>
    /// Values at or below PRECISION, including negatives, are stored as 0.
    /// </summary>
    internal FPIndicators(float rest, float glide, float nosedive, float climb, float fall, float tumble)
    {
        Rest = rest > FlightPattern.PRECISION ? rest : 0;
        Glide = glide > FlightPattern.PRECISION ? glide : 0;
        NoseDive = nosedive > FlightPattern.PRECISION ? nosedive : 0;
        Climb = climb > FlightPattern.PRECISION ? climb : 0;
        Fall = fall > FlightPattern.PRECISION ? fall : 0;
        Tumble = tumble > FlightPattern.PRECISION ? tumble : 0;
    }

    public int Length
    {
        get { return FlightPattern.INDICATORCOUNT; }
    }

    public float this[int index]
    {
        get
        {
            switch (index)
            {
                case 0: return Rest;
                case 1: return Glide;
                case 2: return NoseDive;
                case 3: return Climb;
                case 4: return Fall;
                case 5: return Tumble;
                default: throw new System.IndexOutOfRangeException("FPIndicators has no member indexed with " + index);
            }
        }
    }

    /// <summary>
    /// The product goes back through the constructor, so values that fall to PRECISION or below
    /// become 0. Example: 0.00015 * 0.5 gives 0.
    /// </summary>
    public static FPIndicators operator *(FPIndicators lhs, float f) {
        return new FPIndicators(lhs.Rest * f, lhs.Glide * f, lhs.NoseDive * f, lhs.Climb * f, lhs.Fall * f, lhs.Tumble * f);
    }
}

[RequireComponent(typeof(FlightInfo))]
public class FlightPattern : MonoBehaviour
{
    private FlightInfo Info;

    [Header("Flight Pattern Classification")]
    public static readonly int INDICATORCOUNT = 6;
    public static readonly float PRECISION = 0.0001f;


    [Tooltip("indicates how much the current movement resembles an object at rest")]
    [SerializeField][Range(0, 1)]
    private float FPRest;
    [Tooltip("indicates how much the current flight pattern resembles gliding")]
    [SerializeField][Range(0, 1)]
    private float FPGlide;
    [Tooltip("indicates how much the current flight resembles a nosedive")]
    [SerializeField][Range(0, 1)]
    private float FPNosedive;
    [Tooltip("indicates how much the current flight pattern resembles climbing")]
    [SerializeField][Range(0, 1)]
    private float FPClimb;
    [Tooltip("indicates how much the current flight resembles uncontrolled falling")]
    [SerializeField][Range(0, 1)]
    private float FPFall;
    [Tooltip("indicates how much the current movement resembles uncontrolled tumbling")]
    [SerializeField][Range(0, 1)]
    private float FPTumble;

    [Tooltip("maps current indicator values to the values to which they decay in 0.1 seconds \n(under no other influence)")]
    public AnimationCurve IndicatorDecay;

    /// <summary>
    /// This holds the struct's default value, so every indicator reads 0 until the first physics
    /// step.
    /// </summary>
    private FPIndicators currentFlightPattern = new FPIndicators();
    private FPIndicators currentFlightPatternNormalized = new FPIndicators();

    public int Length
    {
        get { return INDICATORCOUNT; }
    }

    public float Precision
    {
        get { return PRECISION; }
    }

    public FPIndicators Pattern
    {
        get { return currentFlightPattern; }
    }

    public FPIndicators PatternNormalized
    {
        get { return currentFlightPatternNormalized; }
    }

    /// <summary>
    /// Maps 0–5 to the serialized fields in the same order as FPIndicators, so loops over Length
    /// can read and write them alike.
    /// </summary>
    private float this[int index] {
        get
        {
            switch(index)
            {
                case 0: return FPRest;
                case 1: return FPGlide;
                case 2: return FPNosedive;
                case 3: return FPClimb;
                case 4: return FPFall;
                case 5: return FPTumble;
                default: throw new System.IndexOutOfRangeException("FlightPattern has no member indexed with " + index);
            }
        }
        set
        {
            switch(index)
            {
                case 0: FPRest = value; break;
                case 1: FPGlide = value; break;
                case 2: FPNosedive = value; break;
                case 3: FPClimb = value; break;
                case 4: FPFall = value; break;
                case 5: FPTumble = value; break;
                default: throw new System.IndexOutOfRangeException("FlightPattern has no member indexed with " + index);
            }
        }
    }

    /// <summary>
    /// Returns a new array on every access.
    /// </summary>
    private float[] IndicatorsArray {
        get
        {
            float[] rv = new float[INDICATORCOUNT];
            for (int i = 0; i < INDICATORCOUNT; i++)
                rv[i] = this[i];
            return rv;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Info = GetComponent<FlightInfo>();
    }

    void FixedUpdate()
    {
        // Decay runs before the evaluators, so fresh estimates are blended into values that have
        // already decayed.
        dampenOldValues(Time.fixedDeltaTime);

        evalRest();
        evalGlide();
        evalNosedive();
        evalClimb();
        evalFall();
        evalTumble();

        float[] Indicators = IndicatorsArray;
        currentFlightPattern = new FPIndicators(Indicators);

        // Dividing by the largest value makes the strongest indicator 1, so 0.2 and 0.5 become 0.4
        // and 1. When every value is 0, the factor is 0 and no division happens.
        float max = Mathf.Max(Indicators);
        if (max > 0) {
            max = 1 / max;
        }
        else {
            max = 0;
        }
        currentFlightPatternNormalized = currentFlightPattern * max;

    }

    private void dampenOldValues(float dt)
    {
        for (int i = 0; i < Length; ++i)
            this[i] = Mathf.Lerp(this[i], IndicatorDecay.Evaluate(this[i]), dt * 10);
    }

    private void evalRest()
    {
        // Rest is high when speed is below 1 and the last step's turn is under 15 degrees.
        // Example: speed 0.36 with no turn gives sqrt(0.64) = 0.8, blended in at 20% per step.
        float relativeSlowness = 1 - Mathf.Clamp01(Info.Speed);
        float notRotating = 1 - Mathf.Clamp01(Mathf.Abs(Info.RotationLastSigned / 15));
        float val = Mathf.Pow(relativeSlowness * notRotating, 1 / 2f);
        FPRest = Mathf.Lerp(FPRest, val, 0.2f);
    }

    private void evalGlide()
    {
        // This term is 1 at orientation 0 and 0 at ±180. The cube root then lifts middling
        // products, so 0.125 becomes 0.5.
        float orDirDifference = 1 - Mathf.Abs(Info.OrientationSignedNormalized);

        float speedAffection = ((Mathf.Clamp01(Info.SpeedPerMax) +
                                     Mathf.Clamp01(Info.SpeedPerCruise)) / 2);
        float val = Mathf.Pow(orDirDifference * speedAffection *
                              Mathf.Clamp01(Info.DirVelMatch), 0.33333f);
        FPGlide = Mathf.Lerp(FPGlide, val, 0.1f);
    }

    private void evalNosedive()
    {
        // DirFac is 0 when heading straight up (y = 1) and 1 when heading straight down (y = -1).
        float DirFac = 1f * 0.5f * (1 - Info.DirGlobal.y);
        float speedAffection = Mathf.Clamp01(Info.Speed);
        float velDirOnAgreement = Mathf.Clamp01(Info.DirVelMatch);
        float val = Mathf.Pow(
            DirFac *
            speedAffection *
            velDirOnAgreement,
            1 / 2f);
        FPNosedive = Mathf.Lerp(FPNosedive, val, 0.1f);
    }

    private void evalClimb()
    {
        float DirFac = 1f * 0.5f * (1 + Info.DirGlobal.normalized.y);
        // A vertical velocity of 4 or more saturates this term, and downward velocity gives 0.
        float speedAffection = Mathf.Clamp01(Info.VGlobal.y / 4);
        float val = Mathf.Pow(
            DirFac *
            speedAffection,
            1 / 2f);
        FPClimb = Mathf.Lerp(FPClimb, val, 0.1f);
    }

    private void evalFall()
    {
        // This evaluates as 1 - clamp01(-y): it is 1 for a level or upward heading and falls to 0
        // when heading straight down.
        float DirFac = 1f * 1 - (Mathf.Clamp01(-Info.DirGlobal.normalized.y));
        float speedAffection = Mathf.Clamp01(Info.Speed);
        // Only downward velocity counts. At rest the normalized velocity is zero, so this term is
        // 0.
        float velDirOnAgreement = Mathf.Clamp01(-Info.VGlobal.normalized.y);
        float val = Mathf.Pow(DirFac * speedAffection * velDirOnAgreement, 1 / 2f);
        FPFall = Mathf.Lerp(FPFall, val, 0.1f);
    }
    private void evalTumble()
    {
        // The per-step turn becomes degrees per second, is capped at 180 and is scaled to 0..1, so
        // 2 degrees in 0.02 s gives 100 deg/s and val ≈ 0.56. The indicator rises at once but
        // decays by only 1% of the gap per step.
        float av = Info.RotationLastSigned / Time.fixedDeltaTime;
        av = Mathf.Clamp(Mathf.Abs(av), 0, 180);
        float val = av / 180;
        if (val > FPTumble) {
            FPTumble = val;
        }
        else
            FPTumble = Mathf.Lerp(FPTumble, val, 0.01f);
        
    }
}
