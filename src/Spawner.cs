using UnityEngine;

/// <summary>
/// Part of a block content: spawns its bird at its own position and hands it the player to flee from.
/// </summary>
public class Spawner : MonoBehaviour
{
    public PlayerSpectator Player;
    public GameObject birdPrefab;

    void Start()
    {
        JumpyBird bird = Instantiate(birdPrefab, transform.position, Quaternion.identity).GetComponent<JumpyBird>();
        if (bird)
            bird.Player = Player;
    }
}
