/*
 * Drives the options menu: it eases the canvas's world camera toward the intro, options or
 * upgrades anchor. It loads toggles and sliders from OptionStorage when the canvas is enabled and
 * writes them back when it is disabled. The red and black kites each keep an InputSettings record
 * but share one set of input-type, invert and directional controls; switchPlayers saves the shown
 * controls into the kite being left and loads the other kite's values. Start must run before
 * enableCanvas or switchPlayers, since it creates both records and caches the storage.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionScreen : MonoBehaviour
{
    public Toggle Toggle_screenshake;
    public Slider Slider_screenshake;
    public Toggle Toggle_lookahead;
    public Slider Slider_lookahead;
    public Toggle Toggle_Invert;
    public Toggle Toggle_Directional;
    public Toggle Toggle_Input1, Toggle_Input2;
    public Toggle Toggle_Clouds;
    public Toggle Toggle_Tipping;

    //Switch Player Buttons
    public Button kiteR, kiteB;

    /// <summary>
    /// Anchor the camera currently eases toward; it starts at the intro screen and only
    /// moveToCanvas changes it.
    /// </summary>
    private Transform moveTarget;
    public Transform optionsMoveTarget;
    public Transform introScreenMoveTarget;
    public Transform upgradeMoveTarget;

    Canvas canvas;

    public float transitionSpeed = 5.0f;

    //variables
    OptionStorage storage;
    /// <summary>
    /// Per-kite input settings; the controls on screen show the kite chosen by kiteRedActive.
    /// </summary>
    InputSettings kiteRed, kiteBlack;
    /// <summary>
    /// Input type last chosen through HandleInput, which is what gets saved into a kite's settings.
    /// </summary>
    int lastInput;
    bool kiteRedActive = false;
    public bool isCameraMovementEnabled = true;

    // Start is called before the first frame update
    void Start()
    {
        canvas = gameObject.GetComponent<Canvas>();
        storage = OptionStorage.optionStorage;
        kiteRed = new InputSettings(1, false, false);
        kiteBlack = new InputSettings(2, false, false);
        moveTarget = introScreenMoveTarget;
    }
    // Update is called once per frame
    void Update()
    {
        if (isCameraMovementEnabled) {
            // Easing stops within 0.2 units. Each frame covers transitionSpeed times deltaTime of
            // the remaining gap, so a speed of 5 at 0.02 s covers 10%.
            if ((moveTarget.position - GetComponent<Canvas>().worldCamera.transform.position).magnitude > 0.2f) { 
                GetComponent<Canvas>().worldCamera.transform.position = Vector3.Lerp(GetComponent<Canvas>().worldCamera.transform.position, moveTarget.position, transitionSpeed * Time.deltaTime);
            }
        }

    }

    public void enableCanvas()
    {
        canvas.enabled = true;
        updateVariables();
    }

    public void moveToCanvas(string name)
    {
        // Names other than these three leave the target unchanged.
        if (name == "Options")
        {
            moveTarget = optionsMoveTarget;
        }
        if (name == "IntroScreen")
        {
            moveTarget = introScreenMoveTarget;
        }
        if (name == "Upgrades")
        {
            moveTarget = upgradeMoveTarget;
        }
    }

    /// <summary>
    /// StartGameButton calls this so the menu camera stops where it is once a game starts.
    /// </summary>
    public void disableCameraMovement() {
        isCameraMovementEnabled = false;
    }

    public void disableCanvas()
    {
        canvas.enabled = false;
        storeVariables();
    }

    /// <summary>
    /// Makes Toggle_Input1 and Toggle_Input2 an exclusive pair for input types 1 and 2: the chosen
    /// one ends up on and the other off, and unticking the chosen one turns it back on. Values
    /// other than 1 or 2 only update lastInput.
    /// </summary>
    public void HandleInput(int input)
    {
        lastInput = input;
        switch (input)
        {
            case 1:
            if (Toggle_Input1.isOn)
            {
                // Listeners are swapped for an empty event while isOn is set and then restored, so
                // these changes made from code raise none of the handlers wired to the toggles.
                Toggle.ToggleEvent OnToggle = Toggle_Input2.onValueChanged;
                Toggle_Input2.onValueChanged = new Toggle.ToggleEvent();
                    Toggle_Input2.isOn = false;
                    Toggle_Input2.onValueChanged = OnToggle;
            }
            else
            {
                // Input1 was turned off, so it is forced back on and Input2 off, with both
                // toggles' listeners silenced during the change.
                Toggle.ToggleEvent OnToggleOff = Toggle_Input1.onValueChanged;
                Toggle_Input1.onValueChanged = new Toggle.ToggleEvent();
                Toggle.ToggleEvent OnToggleOn = Toggle_Input2.onValueChanged;
                Toggle_Input2.onValueChanged = new Toggle.ToggleEvent();

                    Toggle_Input1.isOn = true;
                    Toggle_Input2.isOn = false;

                    Toggle_Input1.onValueChanged = OnToggleOff;
                    Toggle_Input2.onValueChanged = OnToggleOn;
            }
            break;
            case 2:
            if (Toggle_Input2.isOn)
            {
                // Same silenced update as case 1, with the two toggles' roles swapped.
                Toggle.ToggleEvent OnToggle = Toggle_Input1.onValueChanged;
                Toggle_Input1.onValueChanged = new Toggle.ToggleEvent();
                    Toggle_Input1.isOn = false; 
                    Toggle_Input1.onValueChanged = OnToggle;
            }
            else
            {
                Toggle.ToggleEvent OnToggleOff = Toggle_Input2.onValueChanged;
                Toggle_Input2.onValueChanged = new Toggle.ToggleEvent();
                Toggle.ToggleEvent OnToggleOn = Toggle_Input1.onValueChanged;
                Toggle_Input1.onValueChanged = new Toggle.ToggleEvent();

                    Toggle_Input2.isOn = true;
                    Toggle_Input1.isOn = false;

                    Toggle_Input2.onValueChanged = OnToggleOff;
                    Toggle_Input1.onValueChanged = OnToggleOn;
            }

            break;
        }
    }

    public void switchPlayers()
    {
        kiteRedActive = !kiteRedActive;
        setPlayerSwitch();
    }

    void setPlayerSwitch()
    {
        // The button of the kite being edited is disabled, leaving only the other kite's button
        // clickable.
        if (kiteRedActive)
        {
            kiteB.interactable = true;
            kiteR.interactable = false;
        }
        else
        {
            kiteB.interactable = false;
            kiteR.interactable = true;
        }


        // The controls still hold the previously shown kite's values, so those are saved into that
        // kite before the newly active kite's values are loaded. HandleInput also sets lastInput
        // to the loaded type.
        if (kiteRedActive)
        {
            kiteBlack.type = lastInput;
            kiteBlack.inverted = Toggle_Invert.isOn;
            kiteBlack.directional = Toggle_Directional.isOn;
            HandleInput(kiteRed.type);
            Toggle_Invert.isOn = kiteRed.inverted;
            Toggle_Directional.isOn = kiteRed.directional;
        }
        else
        {
            kiteRed.type = lastInput;
            kiteRed.inverted = Toggle_Invert.isOn;
            kiteRed.directional = Toggle_Directional.isOn;
            HandleInput(kiteBlack.type);
            Toggle_Invert.isOn = kiteBlack.inverted;
            Toggle_Directional.isOn = kiteBlack.directional;

        }
    }

    /// <summary>
    /// Captures the controls on screen into whichever kite is currently shown.
    /// </summary>
    void updateSettings()
    {
        if (kiteRedActive)
        {
            kiteRed.type = lastInput;
            kiteRed.inverted = Toggle_Invert.isOn;
            kiteRed.directional = Toggle_Directional.isOn;
        }
        else if (!kiteRedActive)
        {
            kiteBlack.type = lastInput;
            kiteBlack.inverted = Toggle_Invert.isOn;
            kiteBlack.directional = Toggle_Directional.isOn;
        }
    }


    public void updateVariables()
    {
        // Unity's null check on the cached storage; when it fails nothing is loaded.
        if (storage)
        {
            //Screenshake
            storage.loadOptions();
            Toggle_screenshake.isOn = storage.getBoolFromName("Screenshake");
            // Each strength slider can be edited only while its toggle is on.
            Slider_screenshake.interactable = Toggle_screenshake.isOn;
            Slider_screenshake.value = storage.getFloatFromName("Screenshake Strength");
            //camera Lookahead
            Toggle_lookahead.isOn = storage.getBoolFromName("Camera LA");
            Slider_lookahead.interactable = Toggle_lookahead.isOn;
            Slider_lookahead.value = storage.getFloatFromName("Camera LA Strength");
            //Player Switch
            kiteRedActive = true;
            kiteRed.type = storage.getIntFromName("Input Type 1");
            kiteRed.inverted = storage.getBoolFromName("Invert Axis 1");
            kiteRed.directional = storage.getBoolFromName("Directional Input 1");


            kiteBlack.type = storage.getIntFromName("Input Type 2");
            kiteBlack.inverted = storage.getBoolFromName("Invert Axis 2");
            kiteBlack.directional = storage.getBoolFromName("Directional Input 2");

            
            // Sets the input toggles and makes lastInput match red's stored type for a later
            // switch or save.
            HandleInput(kiteRed.type);
            Toggle_Invert.isOn = kiteRed.inverted;
            Toggle_Directional.isOn = kiteRed.directional;
            //Background
            Toggle_Clouds.isOn = storage.getBoolFromName("Clouds");
            //Tipping
            Toggle_Tipping.isOn = storage.getBoolFromName("Prevent Tipping");
        }
    }

    public void storeVariables()
    {
        if (storage)
        {
            //Screenshake
            storage.updateBoolWithName("Screenshake", Toggle_screenshake.isOn);
            storage.updateFloatWithName("Screenshake Strength", Slider_screenshake.value);
            //camera Lookahead
            storage.updateBoolWithName("Camera LA", Toggle_lookahead.isOn);
            storage.updateFloatWithName("Camera LA Strength", Slider_lookahead.value);
            //Player Switch
            updateSettings();
            storage.updateIntWithName("Input Type 1", kiteRed.type);
            storage.updateBoolWithName("Invert Axis 1", kiteRed.inverted);
            storage.updateBoolWithName("Directional Input 1", kiteRed.directional);

            storage.updateIntWithName("Input Type 2", kiteBlack.type);
            storage.updateBoolWithName("Invert Axis 2", kiteBlack.inverted);
            storage.updateBoolWithName("Directional Input 2", kiteBlack.directional);
            
            //Background
            storage.updateBoolWithName("Clouds", Toggle_Clouds.isOn);
            //Tipping
            storage.updateBoolWithName("Prevent Tipping", Toggle_Tipping.isOn);

            
            // Persists every value written above.
            storage.SaveOptions();
        }
    }

    /// <summary>
    /// Because this is a struct, kiteRed and kiteBlack are changed in place through their fields; a
    /// copy taken into a local would not write back.
    /// </summary>
    private struct InputSettings
    {
        public int type;
        public bool inverted;
        public bool directional;
        public InputSettings(int t, bool i, bool d)
        {
            this.type = t;
            this.inverted = i;
            this.directional = d;
        }
    }
}
