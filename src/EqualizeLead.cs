/*
 * Keeps two rigidbodies side by side along their shared heading. Each physics step, the body ahead
 * of their midpoint along the summed velocity direction is pushed back by brakeForce, and the body
 * behind is pulled forward by speedUpForce.
 */
using UnityEngine;

public class EqualizeLead : MonoBehaviour {

    public Rigidbody2D R1;
    public Rigidbody2D R2;
    public float speedUpForce = 0.5f;
    public float brakeForce = 14.0f;

    void FixedUpdate () {
        Vector2 speedAvg = (R1.velocity + R2.velocity).normalized;
        Vector2 centralPoint = (R1.position + R2.position) / 2;
        // Example: heading (1,0), R1 at (3,0) and R2 at (1,0) give u1 (1,0), so R1 gets (-14,0)
        // and R2 gets (0.5,0).
        Vector2 u1 = Vector3.Project(R1.position - centralPoint, speedAvg);
        float speedOrientation = Vector3.Dot(speedAvg, u1);
        if (speedOrientation > 0)
        {
            R1.AddForce(-u1 * brakeForce);
        } else
        {
            R1.AddForce(-u1 * speedUpForce);
        }

        Vector2 u2 = Vector3.Project(R2.position - centralPoint, speedAvg);

        speedOrientation = Vector3.Dot(speedAvg, u2);
        if (speedOrientation > 0)
        {
            R2.AddForce(-u2 * brakeForce);
        }
        else
        {
            R2.AddForce(-u2 * speedUpForce);
        }
    }
}
