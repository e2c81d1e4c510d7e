/*
 * While spawning is on, it places a cloud prefab at a fixed distance in a random direction around
 * the main camera several times a second. Each cloud is kept in a list. Clouds that have moved
 * beyond a cut-off distance from the camera are destroyed and removed from that list. The distance
 * check runs only on frames where a new cloud spawns.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudSpawner : MonoBehaviour
{

    public GameObject targetCamera;
    public GameObject cloudPrefab;
    public bool isSpawning = false;

    float timer;

    public float spawningRate = 8f;
    public float spawningDistance = 30f;
    public float killingDistance = 100f;
    List<GameObject> clouds = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        targetCamera = Camera.main.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpawning)
        {
            timer += Time.deltaTime;
            // With spawningRate 8, a cloud appears once more than 0.125 s have passed. Resetting
            // to 0 drops any leftover time.
            if (timer > 1 / spawningRate)
            {
                timer = 0;

                // The cast through Vector2 drops the camera's z, so clouds are placed at z 0. The
                // normalized random vector puts the cloud on a circle of radius spawningDistance.
                GameObject cloud = Instantiate(cloudPrefab, (Vector3)(Vector2)(targetCamera.transform.position) +
                    (new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0)).normalized * spawningDistance, Quaternion.identity);

                clouds.Add(cloud);

                for (int i = 0; i < clouds.Count; i++)
                {
                    // Only x and y enter the distance, so the camera's z has no effect.
                    if (((Vector2)clouds[i].transform.position - (Vector2)targetCamera.transform.position).magnitude > killingDistance)
                    {
                        Destroy(clouds[i]);
                        clouds.RemoveAt(i);
                    }
                }
            }
        }
    }

    public void SetSpawning(bool spawning)
    {
        isSpawning = spawning;
    }
}
