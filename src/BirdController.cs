/*
 * Moves a bird rightward every frame until it collides with anything. It then plays a knockout
 * sound through a child BirdSFX and makes the body dynamic so physics takes over.
 */
using UnityEngine;

public class BirdController : MonoBehaviour
{
    BirdSFX sfxCarrier;

    public float moveSpeed = 0.5f;
    public bool isAlive = true;
    private bool doMove = true;
    
    // Start is called before the first frame update
    void Start()
    {
        sfxCarrier = null; //resolved below
        // A bird placed with isAlive false is knocked out at start. sfxCarrier is still null here,
        // so no sound plays for it.
        if (!isAlive)
        {
            GetKilled();
        }
        sfxCarrier = GetComponentInChildren<BirdSFX>();
    }
    

    // Update is called once per frame
    void Update()
    {
        if(doMove)
            GetComponent<Rigidbody2D>().MovePosition((Vector2) transform.position + Vector2.right * moveSpeed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(doMove)
        {
            GetKilled();
        }
    }

    private void GetKilled()
    {
        sfxCarrier?.tryPlayKnockoutSound();

        doMove = false;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

}
