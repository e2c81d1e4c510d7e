/*
 * Holds all three kites still until StartGame runs, then starts the intro camera and sets up
 * either the two kites or the solo kite. For a solo game it points both CameraFollow targets at
 * the solo kite, makes EndScreen watch the solo kite's ImpactSpawner and disables the net
 * controller. CameraFollow and EndScreen must be on this GameObject.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour
{
    public CameraIntro introCam;
    public GameObject kiteRed;
    public GameObject kiteBlack;
    public GameObject kiteSolo;
    public GameObject netController;
    private bool isGameStarted = false;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isGameStarted) {
            kiteRed.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            kiteBlack.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            kiteSolo.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    public void StartGame(bool oneKite) {
        isGameStarted = true;
        introCam.isStarted = true;
        if (!oneKite)
        {
            kiteSolo.SetActive(false);
        }
        else
        {
            kiteRed.SetActive(false);
            kiteBlack.SetActive(false);
            GetComponent<CameraFollow>().target1 = kiteSolo.transform;
            GetComponent<CameraFollow>().target2 = kiteSolo.transform;
            GetComponent<EndScreen>().kiteRedImpact = kiteSolo.GetComponent<ImpactSpawner>();
            netController.SetActive(false);
        }
    }
}
