/*
 * Tests OptionScreen and OptionStorage. Each test builds a scene with an OptionStorage object and
 * lets one frame pass before reading, since the checks depend on options being filled by then. The
 * first test links the screen's UI controls by hand and checks defaults, exclusive input toggles,
 * swapping between kites, what is written to PlayerPrefs and the camera move. The others check
 * storage defaults and unknown names, and an XML save that is loaded again when the scene reloads.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionTests : GameTest
{
    [Fact]
    public void OptionScreenFillsStoresAndSwitchesKitesAndMovesTheCamera()
    {
        OptionScreen screen = null;
        GameObject menuCamera = null, optionsTarget = null;
        Scene(() =>
        {
            PlayScene.Object("Options", 0, 0, typeof(OptionStorage));
            menuCamera = PlayScene.Object("Menu Camera", 0, 0, typeof(Camera));
            optionsTarget = PlayScene.Object("Options Target", 100, 0);
            // The canvas's world camera is the menu camera, which is the one moveToCanvas is later
            // expected to carry toward the options target at x 100.
            screen = new GameObject("Option Screen", typeof(Canvas), typeof(OptionScreen)).GetComponent<OptionScreen>();
            screen.GetComponent<Canvas>().worldCamera = menuCamera.GetComponent<Camera>();
            screen.introScreenMoveTarget = menuCamera.transform;
            screen.optionsMoveTarget = optionsTarget.transform;
            T Control<T>() where T : Component => new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
            screen.Toggle_screenshake = Control<Toggle>();
            screen.Slider_screenshake = Control<Slider>();
            screen.Toggle_lookahead = Control<Toggle>();
            screen.Slider_lookahead = Control<Slider>();
            screen.Toggle_Invert = Control<Toggle>();
            screen.Toggle_Directional = Control<Toggle>();
            screen.Toggle_Input1 = Control<Toggle>();
            screen.Toggle_Input2 = Control<Toggle>();
            screen.Toggle_Clouds = Control<Toggle>();
            screen.Toggle_Tipping = Control<Toggle>();
            screen.kiteR = Control<Button>();
            screen.kiteB = Control<Button>();
            // These listeners send each input toggle change to HandleInput. The exclusive behavior
            // checked below depends on them.
            screen.Toggle_Input1.onValueChanged.AddListener(_ => screen.HandleInput(1));
            screen.Toggle_Input2.onValueChanged.AddListener(_ => screen.HandleInput(2));
        });
        Frames(1);
        // When the canvas opens with no stored prefs, the expected defaults are: screenshake on,
        // clouds on, tipping off, screenshake slider at 2, and input 1 selected.
        screen.enableCanvas();
        Assert.True(screen.Toggle_screenshake.isOn && screen.Toggle_Clouds.isOn && !screen.Toggle_Tipping.isOn);
        Assert.Equal(2, screen.Slider_screenshake.value);
        Assert.True(screen.Toggle_Input1.isOn && !screen.Toggle_Input2.isOn);

        screen.Toggle_screenshake.isOn = false;
        screen.Slider_lookahead.value = 3;
        // the input toggles are exclusive both ways; switching kites below brings back the black kite's input 1
        screen.Toggle_Input2.isOn = true;
        Assert.False(screen.Toggle_Input1.isOn);
        screen.Toggle_Input1.isOn = true;
        Assert.False(screen.Toggle_Input2.isOn);
        screen.Toggle_Input2.isOn = true;
        screen.Toggle_Invert.isOn = true;
        // Before the switch, this kite has input 2 and invert on. Afterwards the toggles show the
        // other kite's values, and the R button becomes usable while the B button does not.
        screen.switchPlayers();
        Assert.True(screen.Toggle_Input1.isOn && !screen.Toggle_Input2.isOn && !screen.Toggle_Invert.isOn);
        Assert.True(screen.kiteR.interactable && !screen.kiteB.interactable);
        screen.disableCanvas();

        Assert.False(screen.GetComponent<Canvas>().enabled);
        // The -1 defaults make each check prove the key was written, not just missing. Kite 1
        // stored input 2 with invert on; kite 2 stored input 1 with invert off.
        Assert.Equal(0, PlayerPrefs.GetInt("Screenshake", -1));
        Assert.Equal(3, PlayerPrefs.GetFloat("Camera LA Strength"));
        Assert.Equal(2, PlayerPrefs.GetInt("Input Type 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Invert Axis 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Input Type 2"));
        Assert.Equal(0, PlayerPrefs.GetInt("Invert Axis 2", -1));

        screen.moveToCanvas("Options");
        // One hundred frames after moveToCanvas, the menu camera is expected past x 80 on its way
        // to x 100.
        Frames(100);
        Assert.True(menuCamera.transform.position.x > 80);
    }

    [Fact]
    public void StorageDefaultsAndUnknownNames()
    {
        OptionStorage storage = null;
        Scene(() => storage = PlayScene.Object("Options", 0, 0, typeof(OptionStorage)).GetComponent<OptionStorage>());
        Frames(1);
        // Known names return their defaults. Unknown names return false or -1, an update of an
        // unknown name reports failure, and the name is still unknown afterward.
        Assert.True(storage.getBoolFromName("Camera LA"));
        Assert.Equal(0, storage.getFloatFromName("Camera LA Strength"));
        Assert.Equal(1, storage.getIntFromName("Input Type 2"));
        Assert.False(storage.getBoolFromName("Unknown"));
        Assert.Equal(-1, storage.getFloatFromName("Unknown"));
        Assert.False(storage.updateIntWithName("Unknown", 3));
        Assert.Equal(-1, storage.getIntFromName("Unknown"));
    }

    [Fact]
    public void XmlModeSavesAndLoadsTypedOptionsThroughTheWrapper()
    {
        OptionStorage storage = null;
        Scene(() =>
        {
            storage = PlayScene.Object("Options", 0, 0, typeof(OptionStorage)).GetComponent<OptionStorage>();
            // XML mode is set inside the build, before the first frame, so the storage loads from
            // XML from its first frame.
            storage.UseXML = true;
        });
        Frames(1);
        // Before any save, the option named "option name" already holds the text "content".
        Assert.Equal("content", storage.getOptionWithName("option name"));
        Assert.True(storage.updateFloatWithName("option name", 2.5f));
        Assert.True(storage.updateBoolWithName("option2 name", true));
        storage.SaveOptions();
        // The relative path resolves inside the temporary working folder the base class made
        // current.
        Assert.Contains("<objectType>float</objectType>", File.ReadAllText("Assets/Options/Options.xml"));

        // the saved options are loaded again when the scene starts anew
        Host.Load(0);
        Frames(1);
        Assert.Equal(2.5f, storage.getFloatFromName("option name"));
        Assert.True(storage.getBoolFromName("option2 name"));
        // convert and the BasicOption constructor are expected to round-trip an int and a string
        // unchanged.
        Assert.Equal(7, new BasicOption(new BasicOption("i", 7).convert()).objectContent);
        Assert.Equal("s", new BasicOption(new BasicOption("s", "s").convert()).objectContent);
    }
}
