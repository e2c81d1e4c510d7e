/*
 * Each frame, sets the Animator's playback speed from the target body's speed: speed over
 * animSpeedVelocityMax goes through animSpeed, times animSpeedMax.
 */
using UnityEngine;

public class AnimationSpeeder : MonoBehaviour
{
    public Animator animator;
    public Rigidbody2D targetPlayer;

    public AnimationCurve animSpeed;
    public float animSpeedMax = 15f;
    public float animSpeedVelocityMax = 30f;

    // Update is called once per frame
    void Update()
    {
        float animMult = animSpeed.Evaluate(targetPlayer.velocity.magnitude / animSpeedVelocityMax);
        animator.speed = animSpeedMax * animMult;
    }
}
