/*
 * Activates the left-right hint when "Input Type 1" is stored as 1, and the up-down hint
 * otherwise; neither hint is ever hidden here.
 */
using UnityEngine;
using UnityEngine.UI;

public class PracticeInstructions : MonoBehaviour
{
    public GameObject LeftRight;
    public GameObject UpDown;
    public void activate()
    {
        int input = OptionStorage.optionStorage.getIntFromName("Input Type 1");
        if (input == 1)
        {
            LeftRight.SetActive(true);
        }
        else
        {
            UpDown.SetActive(true);
        }
    }
}
