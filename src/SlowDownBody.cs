/*
 * Each frame, this damps velocity by slowDownBySecond times deltaTime. For example, 0.2 at 60 fps
 * trims 0.33%.
 */
using UnityEngine;

public class SlowDownBody : MonoBehaviour {

    public float slowDownBySecond = 0.2f;

    private void Start()
    {
    }


    private void Update()
    {
        GetComponent<Rigidbody2D>().velocity -= GetComponent<Rigidbody2D>().velocity * Time.deltaTime * slowDownBySecond;
    }
}
