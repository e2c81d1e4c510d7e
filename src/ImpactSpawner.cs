/*
 * On the first collision with an object tagged Ground, spawns the impact prefab 20 up and 20
 * toward negative z, marks the object grounded and raises OnHitFloor. From then on its velocity is
 * zeroed every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class ImpactSpawner : MonoBehaviour
{
    public GameObject impactPrefab;
    public bool isPlayerOnGround;
    public UnityEvent OnHitFloor;

    // Update is called once per frame
    void Update()
    {
        if(isPlayerOnGround)
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground" && !isPlayerOnGround)
        {
            Instantiate(impactPrefab, transform.position + Vector3.up * 20 - Vector3.forward * 20, Quaternion.identity);
            isPlayerOnGround = true;
            OnHitFloor.Invoke();
        }
    }
}
