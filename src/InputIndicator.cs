/*
 * Fades an indicator sprite in when there is input and the player's input torque points this
 * indicator's way, and fades it out otherwise. isUp flips the sign of that torque.
 */
using UnityEngine;

public class InputIndicator : MonoBehaviour
{
    public FlightControls playerControls;
    public GameObject indicator;
    public bool isUp;
    SpriteRenderer indicatorRenderer;
    Color initColor;
    Color invisibleColor;

    public float transitionSpeed = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        indicatorRenderer = indicator.GetComponent<SpriteRenderer>();
        initColor = indicatorRenderer.color;
        invisibleColor = new Color(indicatorRenderer.color.r, indicatorRenderer.color.g, indicatorRenderer.color.b, 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 inputDir = playerControls.inputAxesRaw.normalized;

        float inputAmp = playerControls.inputAxesRaw.magnitude;
        // visibilityFactor starts at 0 each frame, so any input takes its clamped amplitude. The
        // Lerp branch runs only for zero input, where it gives 0.
        float visibilityFactor = 0;
        if (inputAmp > visibilityFactor)
        {
            visibilityFactor = Mathf.Clamp01(inputAmp);
        }
        else
        {
            visibilityFactor = Mathf.Lerp(visibilityFactor, inputAmp, 0.1f);
        }

        if (visibilityFactor < 0.001f)
            visibilityFactor = 0;

        float wouldBeTorque = playerControls.ForcesFromInput.Angular / playerControls.MaxTorqueFromInput;
        if (!isUp)
            wouldBeTorque *= -1;
            

        if(visibilityFactor > 0.5f && wouldBeTorque > 0)
            indicatorRenderer.color = Color.Lerp(indicatorRenderer.color, initColor, transitionSpeed * Time.deltaTime);
        else
            indicatorRenderer.color = Color.Lerp(indicatorRenderer.color, invisibleColor, transitionSpeed * Time.deltaTime);
    }
}
