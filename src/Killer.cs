using UnityEngine;

/// <summary>
/// Destroys its object once it lags killDistance behind the main camera on x.
/// </summary>
public class Killer : MonoBehaviour
{
    GameObject mainCamera;
    public float killDistance = 200;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        // Only objects to the left of the camera are removed; those ahead are kept.
        if (mainCamera.transform.position.x - transform.position.x > killDistance)
            GameObject.Destroy(gameObject);
    }
}
