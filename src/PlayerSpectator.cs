using UnityEngine;

/// <summary>
/// Watches the player for the blocks and the birds they spawn: where it is and the normalized
/// direction it travels, refreshed each frame.
/// </summary>
public class PlayerSpectator : MonoBehaviour
{
    public GameObject player;
    public Vector3 playerPos;
    public Vector2 playerDir;

    void Update()
    {
        Vector2 moved = player.transform.position - playerPos;
        // Standing still keeps the last direction.
        if (moved.magnitude > 0)
            playerDir = moved.normalized;
        playerPos = player.transform.position;
    }
}
