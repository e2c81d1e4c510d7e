using UnityEngine;

public class SpeedUpNear : MonoBehaviour
{

    public GameObject otherPlayer;
    public AnimationCurve speedUpEffect;
    public float maxEffectDistance = 200;
    public float effectStrength = 10;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Needs a Rigidbody2D on this object; the velocity grows by the curve value at distance /
        // maxEffectDistance, so the curve is read over 0..1 up to that distance.
        float distance = (otherPlayer.transform.position - transform.position).magnitude;

        GetComponent<Rigidbody2D>().velocity += GetComponent<Rigidbody2D>().velocity *
                                                speedUpEffect.Evaluate(distance / maxEffectDistance) * effectStrength * Time.deltaTime;
    }
}
