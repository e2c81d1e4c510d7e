/*
 * Counts each 2D collider entering this object's trigger; startCounter moves it onto the main
 * camera.
 */
using UnityEngine;

public class BirdCounter : MonoBehaviour {

    public int counter = 0;

    public void startCounter()
    {
        transform.position = Camera.main.transform.position;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        counter++;
    }
}
