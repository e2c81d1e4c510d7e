/*
 * Shows each kind of instructions once, when the intro camera hands over to the game camera. The
 * stored "Instruction" value works as two flags: 1 for practice (solo kite) instructions shown and
 * 2 for play instructions shown, so 3 means both. A shown canvas slows time to 0.01 until a
 * movement key is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowInstructions : MonoBehaviour
{
    public Canvas practiceInstructions;
    public Canvas playInstructions;
    public GameObject KiteRed;
    public GameObject KiteSolo;
    public CameraIntro intro;

    private bool wait = false;
    private bool done = false;


    void Update()
    {
        if (!done)
        {
            if (intro.isStarted)
            {
                if (!wait)
                {
                    wait = true;
                }
            }
            // wait is set from isStarted and cleared again every frame, so this in effect checks
            // isStarted and isSwitched together; done ends all checks after the first handover.
            if (wait)
            {
                if (intro.isSwitched)
                {
                    //Practice or Play complete
                    int instruction = OptionStorage.optionStorage.getIntFromName("Instruction");
                    // Example: from 0, a solo game shows practice and stores 1; a later two-kite
                    // game finds 1, shows play and stores 3. Starting with two kites stores 2
                    // first.
                    if (instruction != 1 && instruction != 3 && KiteSolo.activeSelf)
                    {
                        playCanvas(practiceInstructions);
                        practiceInstructions.GetComponent<PracticeInstructions>().activate();
                        instruction += 1;
                        OptionStorage.optionStorage.updateIntWithName("Instruction", instruction);
                        OptionStorage.optionStorage.SaveOptions();
                    }
                    else if (instruction <= 1)
                    {
                        playCanvas(playInstructions);
                        instruction += 2;
                        OptionStorage.optionStorage.updateIntWithName("Instruction", instruction);
                        OptionStorage.optionStorage.SaveOptions();
                    }
                    done = true;
                }
                wait = false;
            }
            
        }
    }

    public void resetInstructions()
    {
        OptionStorage.optionStorage.updateIntWithName("Instruction", 0);
        OptionStorage.optionStorage.SaveOptions();
    }
    public void playCanvas(Canvas canvas)
    {
        canvas.enabled = true;
        // Time almost stops, but the coroutine still steps every frame because yield return null
        // does not depend on timeScale.
        Time.timeScale = 0.01f;
        StartCoroutine(WaitForKey());
    }

    IEnumerator WaitForKey()
    {
        // Any of WASD or the arrow keys restores normal time and hides both instruction canvases.
        while (!Input.GetKeyDown(KeyCode.A) && !Input.GetKeyDown(KeyCode.D) && !Input.GetKeyDown(KeyCode.W) && !Input.GetKeyDown(KeyCode.S)
            && !Input.GetKeyDown(KeyCode.RightArrow) && !Input.GetKeyDown(KeyCode.LeftArrow) && !Input.GetKeyDown(KeyCode.DownArrow) && !Input.GetKeyDown(KeyCode.UpArrow))
        {
            yield return null;
        }
        Time.timeScale = 1;
        practiceInstructions.enabled = false;
        playInstructions.enabled = false;
    }
}
