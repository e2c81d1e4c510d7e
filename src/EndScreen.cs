/*
 * Runs the end-of-round sequence once either kite's ImpactSpawner reports being on the ground.
 * After waitTime seconds it shows the end graphics, adds the BirdCounter's count to Stats and
 * drops that many birds. It then slides the camera and screenTransitioner apart, teleports the
 * camera to endScreenFrom and pans it right up to endScreenTo. Stats and CameraFollow must sit on
 * this same GameObject.
 */
using UnityEngine;

public class EndScreen : MonoBehaviour {

    public float waitTime = 2.0f;
    public float screenTransitionerSpeed = 20;
    public ImpactSpawner kiteRedImpact;
    public ImpactSpawner kiteBlackImpact;

    public BirdCounter birdCounter;
    public Transform endScreenTo;
    public Transform endScreenFrom;
    public Transform birdSpawn;

    public GameObject screenTransitioner;
    public GameObject endScreenGraphics;
    public GameObject birdPrefab;

    /// <summary>
    /// Latches the grounded state so the sequence keeps running even if both impact flags later
    /// clear.
    /// </summary>
    private bool isPlayersOnGround = false;
    private float waitTimer = 0;

    private bool isTeleported = false;
    private bool isSpawned = false;
    private Stats stats;

    public float spacing = 2;
    public float horizontalDisplacement = 2;
    // Use this for initialization
    void Start () {
        stats = GetComponent<Stats>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlayersOnGround || kiteRedImpact.isPlayerOnGround || kiteBlackImpact.isPlayerOnGround)
        {
            isPlayersOnGround = true;
            // Called every frame while grounded, so the counter keeps following the camera and
            // counting during the wait.
            birdCounter.startCounter();
            // Counts down the public field itself, so the configured value is used up rather than
            // reset.
            waitTime -= Time.deltaTime;

            if (waitTime < 0) {
                if (endScreenGraphics)
                {
                    endScreenGraphics.SetActive(true);
                }


                // Score and birds are taken once, from the count at the moment the wait ends.
                if (!isSpawned)
                {
                    stats.addCurrentScore(birdCounter.counter);
                    SpawnBirds(birdCounter.counter);
                    isSpawned = true;
                }

                // Example: speed 20 at 0.02 s per frame moves the camera 0.4 units, and in this
                // first phase moves the transitioner 0.8 the other way.
                float travelDistance = screenTransitionerSpeed * Time.deltaTime;
                if (screenTransitioner.transform.localPosition.x > 0)
                {
                    GetComponent<CameraFollow>().enabled = false;
                    transform.position += Vector3.right * travelDistance;
                    screenTransitioner.transform.position -= Vector3.right * travelDistance * 2;
                } else
                {
                    if (!isTeleported)
                    {
                        transform.position = endScreenFrom.position;
                        isTeleported = true;
                    }
                    // Pans until the camera passes endScreenTo's x, then both stop.
                    if (transform.position.x <= endScreenTo.position.x)
                    {
                        transform.position += Vector3.right * travelDistance;
                        screenTransitioner.transform.position -= Vector3.right * travelDistance;
                    }
                }

                
            }
        }
	}

    private void SpawnBirds(int birdsAmount) {
        Debug.Log("Birdcounter " + birdsAmount);
        for (int i = 0; i < birdsAmount; i++) {
            // Birds stack upward: with spacing 2 the first three sit 0, 2 and 4 units above
            // birdSpawn, each shifted in x by up to plus or minus horizontalDisplacement.
            Vector3 pos = new Vector3(birdSpawn.position.x + Random.Range(-horizontalDisplacement, horizontalDisplacement), birdSpawn.position.y + i * spacing, birdSpawn.position.z);
            GameObject bird = Instantiate(birdPrefab, pos, Random.rotation);
            // Spawned birds are props, marked not alive with Killer disabled, so the prefab must
            // carry both BirdController and Killer.
            bird.GetComponent<BirdController>().isAlive = false;
            bird.GetComponent<Killer>().enabled = false;
        }
    }
}
