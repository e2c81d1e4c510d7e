/*
 * Flies this intro camera toward targetCam once isStarted is set, then hands rendering to
 * targetCam when closer than switchDistance. Until that handover, each frame keeps targetCam
 * disabled and this camera enabled; isSwitched tells other scripts the intro has finished.
 */
using UnityEngine;

public class CameraIntro : MonoBehaviour
{   
    public float lerpSpeed = 20.0f;
    public GameObject targetCam;
    public float acceleration = 1f;
    public float differenceByAxis = 5f;
    public float switchDistance = 50f;

    public bool isStarted = false;
    [HideInInspector]
    public bool isSwitched = false;

    private float velocity = 0.1f;

    // Start is called before the first frame update    
    void Start()
    {
    }
    

    void Update()
    {
        if (!isSwitched)
        {
            targetCam.GetComponent<Camera>().enabled = false;
            GetComponent<Camera>().enabled = true;
        }
        if (isStarted)
        {
            if ((transform.position - targetCam.transform.position).magnitude < switchDistance)
            {
                targetCam.GetComponent<Camera>().enabled = true;
                GetComponent<Camera>().enabled = false;
                isSwitched = true;
            }

            // Per-frame step cap that starts at 0.1 and grows by acceleration each second, so the
            // flight starts slow and speeds up.
            velocity += acceleration * Time.deltaTime;

            // Mathf.Lerp clamps its factor to 1. With lerpSpeed 20 and a 0.02 s frame, y closes
            // 0.4 of its gap, while x's factor of 2.0 clamps to 1 and aims straight at the target
            // x. z is kept.
            Vector3 desired = new Vector3(Mathf.Lerp(transform.position.x, targetCam.transform.position.x, lerpSpeed* Time.deltaTime * differenceByAxis), Mathf.Lerp(transform.position.y, targetCam.transform.position.y, lerpSpeed * Time.deltaTime), transform.position.z);
            Vector3 distance = desired - transform.position;
            if (distance.magnitude > velocity)
            {
                distance = distance.normalized * velocity;
            }
            transform.position += distance;
        }
    }
}
