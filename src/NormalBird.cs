/*
 * Bird pushed right once at start, then left to physics.
 */
using UnityEngine;

public class NormalBird : Bird
{
    public override void initialMovement()
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed*10, 0));
    }
}
