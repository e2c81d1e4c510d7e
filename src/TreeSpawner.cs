/*
 * Editor tool, also run in edit mode, that fills the line from startPoint to endPoint with evenly
 * spaced prefab copies inside a new container. It blends rotation between the two ends and sets
 * each copy's parallax depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TreeSpawner : MonoBehaviour {
    public GameObject spawnPrefab;
    public Transform startPoint;
    public Transform endPoint;
    public GameObject spawnContainer;
    public GameObject spawnContainerPrefab;
    public float spawnsPerUnit = 5.0f;
    public float spawnSize = 1.0f;
    public int maxAmount = 300;
    public bool useParallax = true;
    public float parallaxDistance = 5000f;

    public void spawn() {
        spawnContainer = Instantiate(spawnContainerPrefab, transform);

        float distance = (startPoint.position - endPoint.position).magnitude;
        // Example: points 20 units apart with spawnSize 1 and 5 per unit give 100 trees, and
        // spawnSize 2 gives 50. The result is capped at maxAmount, and 0 skips the loop.
        int spawnAmount = (int) Mathf.Round(distance / spawnSize * spawnsPerUnit);

        if (spawnAmount > maxAmount) {
            spawnAmount = maxAmount;
        }

        for (int i = 0; i < spawnAmount; i++) {
            // Steps of one spawnAmount-th start at startPoint and stop one step short of endPoint.
            GameObject tree = Instantiate(spawnPrefab,
                startPoint.position +
                (endPoint.position - startPoint.position) / spawnAmount * i,
                Quaternion.Lerp(startPoint.rotation, endPoint.rotation, (float) i / spawnAmount), spawnContainer.transform);


            // The prefab must carry a ParallaxEffect.
            tree.GetComponent<ParallaxEffect>().distanceZ = parallaxDistance;

            if (!useParallax) {
                tree.GetComponent<ParallaxEffect>().enabled = false;
            }
            
            tree.transform.localScale *= spawnSize;
        }
    }

    public void deleteSpawns() {
        // Destroys only the container held in spawnContainer, which each spawn call replaces.
        DestroyImmediate(spawnContainer);
    }
}
