using UnityEngine;

public class StartGameButton : MonoBehaviour
{
    public OptionScreen optionScreen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Starts the game from a UI button and freezes the menu camera, so it no longer competes with
    /// the intro flight.
    /// </summary>
    public void StartGameWithButton(bool oneKite) {
        FindObjectOfType<StartScreen>().StartGame(oneKite);
        optionScreen.disableCameraMovement();
    }
}
