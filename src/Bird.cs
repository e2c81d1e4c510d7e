/*
 * Base for the birds: Start calls initialMovement once, and each physics step calls
 * continuousMovement until the bird is knocked. A collision with anything not on layer 10 sets
 * knocked, which stops that movement for good.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public abstract class Bird : MonoBehaviour
{
    [Header("Basic Variables")]
    [Tooltip("Horizontal movementspeed")]
    public float speed = 20f;
    [Tooltip("The gravity applied on this bird (sometimes only after knocked)")]
    public float gravity = 0.2f;
    public bool knocked = false;
    protected virtual void Start()
    {
        initialMovement();
    }

    protected virtual void FixedUpdate()
    {
        if (!knocked)
        {
            continuousMovement();
        }
    }

    public virtual void continuousMovement() { }
    public abstract void initialMovement();

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
		if(collision.gameObject.layer != 10) {
			knocked = true;
		}
		// Runs on every collision, including layer 10 ones, so gravity switches to this value even
		// when the bird is not knocked.
		gameObject.GetComponent<Rigidbody2D>().gravityScale = gravity;
    }
}
