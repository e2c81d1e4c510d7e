/*
 * Copies the values held by OptionStorage.optionStorage onto the camera, the cloud spawner and the
 * two kites' flight components whenever apply is called. Each value is looked up by its string
 * name, so a name missing from the storage falls back to the getter's default: false for flags, -1
 * for numbers. In single-kite mode the solo kite replaces the red kite for every red-kite setting.
 */
using UnityEngine;

//applies the options stored in the optionstorage to the actual game
[RequireComponent(typeof(OptionStorage))]
public class ApplyOptions : MonoBehaviour {

    public CameraFollow cameraScript;
    public GameObject KiteRed, KiteBlack, KiteSolo;
    public CloudSpawner CloudSpawner;
    OptionStorage options;//the option storage that contains all options


    //applies the options from the kitestorage to the objects in need of the options
    public void apply(bool oneKite)
    {
        if (oneKite)
        {
            // This reassigns the public field itself, so later calls and other readers of KiteRed
            // also get the solo kite.
            KiteRed = KiteSolo;
        }
        // This reads the static instance, so the storage's Awake must already have run. Its Start
        // fills the list; before that, every getter returns its default.
        options = OptionStorage.optionStorage;

        cameraScript.enableScreenRumble = options.getBoolFromName("Screenshake");
        cameraScript.screenRumbleMax = options.getFloatFromName("Screenshake Strength");

        cameraScript.enableLookAhead = options.getBoolFromName("Camera LA");
        cameraScript.lookAheadMaximumY = options.getFloatFromName("Camera LA Strength");
        // Horizontal look-ahead is derived from the vertical value. For example, a strength of 2
        // gives 5 sideways.
        cameraScript.lookAheadMaximumX = cameraScript.lookAheadMaximumY*2.5F;

        CloudSpawner.enabled = options.getBoolFromName("Clouds");
        KiteBlack.GetComponent<FlightBehavior>().preventTippingOver = options.getBoolFromName("Prevent Tipping");
        KiteRed.GetComponent<FlightBehavior>().preventTippingOver = options.getBoolFromName("Prevent Tipping");
        
        //first object (always red)
        int type1 = options.getIntFromName("Input Type 1");
        bool invert1 = options.getBoolFromName("Invert Axis 1");
        bool directionalInput1 = options.getBoolFromName("Directional Input 1");

        //second object (always black)
        int type2 = options.getIntFromName("Input Type 2");
        bool invert2 = options.getBoolFromName("Invert Axis 2");
        bool directionalInput2 = options.getBoolFromName("Directional Input 2");

        // Input type 1 selects scheme 4 for the red kite, and type 2 selects scheme 2. Any other
        // value, including -1 for a missing option, leaves the current scheme and its invert flag
        // unchanged.
        if (type1 == 1)
        {
            KiteRed.GetComponent<FlightControls>().InputSchemeIndex = 4;
            KiteRed.GetComponent<FlightControls>().InputSchemes[4].InvertVertical = invert1;
        }
        else if(type1 == 2)
        {
            KiteRed.GetComponent<FlightControls>().InputSchemeIndex = 2;
            KiteRed.GetComponent<FlightControls>().InputSchemes[2].InvertVertical = invert1;
        }


        // The black kite maps the same two types to schemes 3 and 1.
        if(type2==1)
        {
            KiteBlack.GetComponent<FlightControls>().InputSchemeIndex = 3;
            KiteBlack.GetComponent<FlightControls>().InputSchemes[3].InvertVertical = invert2;
        }
        else if(type2==2)
        {

            KiteBlack.GetComponent<FlightControls>().InputSchemeIndex = 1;
            KiteBlack.GetComponent<FlightControls>().InputSchemes[1].InvertVertical = invert2;
        }

        // directional input 1 and 2
        KiteRed.GetComponent<FlightControls>().UseDirectionBasedInput = directionalInput1;
        // Unlike the scheme choice, the directional flag is always written, and a missing option
        // gives false.
        KiteBlack.GetComponent<FlightControls>().UseDirectionBasedInput = directionalInput2;
    }
}
