/*
 * Pressing Space turns on the SpringJoint2D for activationTime seconds. Further activations wait
 * for the cooldown, and both timers count down every frame.
 */
using UnityEngine;

public class PullTogether : MonoBehaviour
{
    float cooldownTimer;
    float activationTimer;

    public float cooldown = 2f;
    public float activationTime = 2f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        cooldownTimer -= Time.deltaTime;
        activationTimer -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Both timers start at 0 and are decreased before this check, so a press on the very
            // first frame already passes.
            if (cooldownTimer < 0)
            {
                SpringJoint2D joint = GetComponent<SpringJoint2D>();
                joint.enabled = true;
                activationTimer = activationTime;
                cooldownTimer = cooldown;
            }
        }

        // Once the activation time has run out, the joint is disabled again on every frame, not
        // just once.
        if (activationTimer < 0)
        {
            SpringJoint2D joint = GetComponent<SpringJoint2D>();
            joint.enabled = false;
        }
    }
}
