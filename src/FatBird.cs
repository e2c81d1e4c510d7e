/*
 * Bird that creeps right by transform each physics step and skips the base collision handling. It
 * is knocked only when something on layer 9 hits it while at least birdTreshold colliders on layer
 * 10 lie within 40 units of that object. It then turns dynamic and is pushed right once.
 */
using UnityEngine;

public class FatBird : Bird
{
    [Header("Fat Bird Variables")]
    [Tooltip("Number of birds needed for K.O.")]
    public int birdTreshold;
    [Tooltip("Average velocity of the birds needed for K.O.")]
    public Vector2 neededVelocity;
    public override void initialMovement() { }
    public override void continuousMovement() {
        // Larger speed means a slower creep: speed 20 gives 0.05 units per step.
        transform.position += new Vector3(1/speed, 0, 0);
    }

    /// <summary>
    /// The base is not called, so other collisions neither knock it nor change its gravity scale.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 9)
        {
            // Counts around the hitting object, not this bird.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(collision.gameObject.transform.position, 40);
            int count = 0;
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.layer == 10)
                {
                    count++;
                }
            }
            if (count >= birdTreshold)
            {
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                knocked = true;
                push(Vector2.right);
            }
        }
    }

    /// <summary>
    /// Adds drag 0.7 and one force of speed * 10 along the sign of dir.x; speed 20 gives 200.
    /// </summary>
    private void push(Vector2 dir)
    {
        gameObject.GetComponent<Rigidbody2D>().drag = 0.7f;
        if (dir.x > 0)
        {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed*10, 0));
        }
        else
        {
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-speed*10, 0));
        }
    }
}
