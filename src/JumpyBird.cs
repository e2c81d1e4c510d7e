/*
 * Bird that starts with a rightward force and flees once the Player comes within 15 units. On the
 * first fleeing step it adds either a strong rightward push or a sideways push perpendicular to
 * the player's direction. Afterwards it counts time until fleeingDuration passes, then restarts
 * its initial motion.
 */
using UnityEngine;

public class JumpyBird : Bird
{
    [Header("Jumpy Bird Variables")]
    public PlayerSpectator Player;
    public bool fleeing = false;
    public int fleeingDuration = 4;
    private float time = 0;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // The condition reduces to fleeing or being within 15 units; Player must be assigned.
        if ((!fleeing && (Player.playerPos - transform.position).magnitude < 15) || fleeing)
        {
            flee(Player.playerDir);
        }
    }
    public override void initialMovement()
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed * 10, 0));
    }

    private void flee(Vector2 PlayerDir)
    {
        if (!fleeing)
        {
            fleeing = true;

            // Half the time the bird bolts forward with three times the initial force.
            if (Random.value >= .5)
            {
                gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(speed * 30, 0));
            }
            else
            {
                // The integer overload excludes the maximum, so this is 0 or 1, mapped to -1 or 1.
                int rand = Random.Range(0, 2);
                if (rand == 0)
                {
                    rand = -1;
                }

                // The player direction turned 90 degrees and divided by its length: (3,4) becomes
                // (-4,3)/5 = (-0.8,0.6).
                Vector2 normal = new Vector2(-PlayerDir.y, PlayerDir.x) / Mathf.Sqrt(Mathf.Pow(PlayerDir.x, 2) + Mathf.Pow(PlayerDir.y, 2));
                gameObject.GetComponent<Rigidbody2D>().AddForce(normal * 500 * rand);
            }
        }
        else
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so this sums physics time.
            time += Time.deltaTime;
            if (time >= fleeingDuration)
            {
                stopFleeing();
            }
        }
    }
    private void stopFleeing()
    {
        // Clearing motion lets initialMovement restart from rest.
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
        initialMovement();
        fleeing = false;
        time = 0;
    }
}
