using UnityEngine;

/// <summary>
/// Places 20 birds at fixed x spacing and random heights between bottom and top.
/// </summary>
public class BirdSpawner : MonoBehaviour
{
    public GameObject player;
    public float bottom, top;

    public GameObject birdPrefab;

    public float offsetFromPlayer = 400;
    public float spawnEvery = 1; //secondes
    public float spawnRandomNess = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        // With offsetFromPlayer 400, birds appear at x = 0, 400, ... 7600.
        for (int i = 0; i < 20; i++)
            Instantiate(birdPrefab, new Vector3(i*offsetFromPlayer, Random.Range(bottom, top), 0), Quaternion.identity);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
