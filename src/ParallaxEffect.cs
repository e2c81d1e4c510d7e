/*
 * Moves a background or foreground object with the main camera to fake depth. By default its
 * position is recomputed each frame from the camera's offset to the object's start point, scaled
 * down by distanceZ. oldParallax instead adds each frame's camera movement, multiplied per axis by
 * x and y and negated for foreground.
 */
using UnityEngine;

public class ParallaxEffect : MonoBehaviour {
    public GameObject mainCamera;
    public float distanceZ = 10.0f;
    public bool keepOffset;

    public float x = 10.0f;
    public float y = 10.0f;

    [Space] 
    public bool oldParallax = false;
    public bool isForeground;

    private Vector3 mainCameraLastPos;
    private Vector3 mainCameraInitPos;
    private Vector3 initialPosition;
    private Vector3 initialPositionLocal;

    void Start() {
        // The inspector value is replaced by the object tagged MainCamera.
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        mainCameraInitPos = mainCamera.transform.position;
        
        mainCameraLastPos = mainCamera.transform.position;
        
        initialPosition = transform.position;
        initialPositionLocal = transform.localPosition;
    }

    void Update() {
        if (transform.parent) {
            // Adds the start local offset to the parent's world position directly, ignoring parent
            // rotation and scale, so parented objects follow their parent.
            initialPosition = transform.parent.transform.position + initialPositionLocal;
        }

        if (!oldParallax) {
            // Example: distanceZ 10, start x 0 and camera x 50 give moveX 5 and object x 45, so
            // the object keeps nine tenths of the camera's movement.
            float moveY = (mainCamera.transform.position.y - initialPosition.y) / distanceZ;
            float moveX = (mainCamera.transform.position.x - initialPosition.x) / distanceZ;

            Vector3 moveVector = new Vector3(moveX, moveY, 0);

            transform.position = mainCamera.transform.position - moveVector;
            
            if (keepOffset) {
                transform.position += initialPosition - mainCameraInitPos;
            }

            // z is pinned to the start depth so the camera's z never carries over.
            transform.position = new Vector3(transform.position.x, transform.position.y, initialPosition.z);
        }
        else {
            Vector3 moveVector = new Vector3((mainCamera.transform.position.x - mainCameraLastPos.x) * x,
                (mainCamera.transform.position.y - mainCameraLastPos.y) * y, 0);

            if (isForeground) {
                moveVector *= -1;
            }

            transform.position += moveVector;

            mainCameraLastPos = mainCamera.transform.position;
        }
    }
}
