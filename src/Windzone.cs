/*
 * Pushes each rigidbody inside its trigger, except objects on layer 8, with a constant force each
 * physics step. In the editor it draws an arrow showing the direction and strength.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Windzone : MonoBehaviour
{

    public Vector2 direction;
    public float strength;

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.layer != 8)
        {
            // Normalizing makes strength alone set the size of the force; the entering collider
            // needs an attached rigidbody.
            collider.attachedRigidbody.AddForce(direction.normalized * strength);
        }
    }
    private void OnDrawGizmos()
    {
        Vector3 pos = transform.position;
        Gizmos.DrawRay(pos, new Vector3(direction.x, direction.y, 0).normalized*strength);
        // Two unit-length rays, turned back from the flow direction, form the arrowhead at the tip
        // of the main ray.
        Vector3 up = Quaternion.LookRotation(direction) * Quaternion.Euler(210, 0, 0) * Vector3.forward;
        Vector3 down = Quaternion.LookRotation(direction) * Quaternion.Euler(150, 0, 0) * Vector3.forward;
        Gizmos.DrawRay(pos + new Vector3(direction.x, direction.y, 0).normalized * strength, up);
        Gizmos.DrawRay(pos + new Vector3(direction.x, direction.y, 0).normalized * strength, down);
    }
}
