/*
 * Tests the kite's flight by building it through PlayScene.Kite, feeding named axes, touches or
 * component fields through Host, stepping a fixed number of frames and reading FlightInfo,
 * FlightControls or the Rigidbody2D. Most tests use a local helper that calls Kite(), and each
 * call resets Host and loads a new scene, so readings taken in one test never share a kite. Where
 * the physics makes absolute values inexact, results are compared with each other: up against none
 * against down, or guarded against unguarded.
 */
using UnityEngine;
using Xunit;

public class FlightTests : GameTest
{
    /// <summary>
    /// Resets Host before loading so that a test can call this several times and get a new scene
    /// each time. The kite is captured by the closure, which Scene runs while loading, so the
    /// variable is set once Scene returns.
    /// </summary>
    static GameObject Kite()
    {
        GameObject kite = null;
        Host.Reset();
        Scene(() => kite = PlayScene.Kite("Kite", 0, 100, null));
        return kite;
    }

    [Fact]
    public void HoldingTheAxisTurnsTheKiteOneWayAndTheOppositeValueTheOtherWay()
    {
        float Orientation(float vertical)
        {
            GameObject kite = Kite();
            Host.Axis("Vertical0", vertical);
            // Twenty-five frames give the kite time to pick up speed. The speed and glide checks
            // make sure the orientation is read while the kite is really flying.
            Frames(25);
            Assert.True(kite.GetComponent<FlightInfo>().Speed > 1);
            Assert.True(kite.GetComponent<FlightPattern>().Pattern.Glide > 0);
            return kite.GetComponent<FlightInfo>().OrientationSignedNormalized;
        }
        // Three separate kites are built, so each reading starts from the same state. The test
        // expects the order down < none < up, with up above zero.
        float up = Orientation(1), none = Orientation(0), down = Orientation(-1);
        Assert.True(up > 0);
        Assert.True(down < none && none < up);
    }

    [Fact]
    public void SwapAndInvertApplyOnlyWithoutDirectionBasedInput()
    {
        Vector2 Read(bool directional)
        {
            FlightControls controls = Kite().GetComponent<FlightControls>();
            // Swap and invert are both on. With plain input (0.25, 0.75), the expected raw axes
            // are (0.75, -0.25): the values swap, and the new second value, which comes from
            // horizontal 0.25, is negated. With direction-based input the pair stays (0.25, 0.75).
            controls.InputSchemes[0].SwitchAxis = true;
            controls.InputSchemes[0].InvertVertical = true;
            controls.UseDirectionBasedInput = directional;
            Host.Axis("Horizontal0", 0.25f);
            Host.Axis("Vertical0", 0.75f);
            Frames(1);
            return controls.inputAxesRaw;
        }
        Assert.Equal(new Vector2(0.75f, -0.25f), Read(false));
        Assert.Equal(new Vector2(0.25f, 0.75f), Read(true));
    }

    [Fact]
    public void HeldPullTriggersOncePerCooldown()
    {
        FlightControls controls = Kite().GetComponent<FlightControls>();
        // The pull axis is held for all ten frames. The expected count of three means the flag may
        // rise only once per cooldown, not on every held frame.
        controls.TriggerCooldown = 0.05f;
        Host.Axis("Pull0", 1);
        int pulls = 0;
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            if (controls.TMP_TRIGGER_PULL) pulls++;
        }
        Assert.Equal(3, pulls);
    }

    [Fact]
    public void ATouchDragOnTheLeftHalfSteersOnlySchemeOne()
    {
        GameObject left = null, right = null;
        Scene(() =>
        {
            left = PlayScene.Kite("Left", 0, 100, null);
            right = PlayScene.Kite("Right", 10, 100, null);
        });
        // Scheme 1 goes to the left kite and scheme 2 to the right one. The right-hand touch never
        // moves, so the right kite's raw axes are expected to stay at zero.
        left.GetComponent<FlightControls>().InputSchemeIndex = 1;
        right.GetComponent<FlightControls>().InputSchemeIndex = 2;
        Host.Touches.Add(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Began });
        // the other player's touch on the right half leaves the left kite's input as it is
        Host.Touches.Add(new Touch { position = new Vector2(1800, 500), phase = TouchPhase.Began });
        Frames(1);
        // dragged up by half of 5% of the screen height: full scale is 54 px
        Host.Touches[0] = new Touch { position = new Vector2(100, 527), phase = TouchPhase.Moved };
        Frames(1);
        Vector2 steered = left.GetComponent<FlightControls>().inputAxesRaw;
        Assert.Equal(-0.25f, steered.x, 4);
        Assert.Equal(-0.25f, steered.y, 4);
        Assert.Equal(Vector2.zero, right.GetComponent<FlightControls>().inputAxesRaw);
    }

    [Fact]
    public void TheTippingGuardAndFreeFallDropInputThatTurnsTheKiteAway()
    {
        float Orientation(bool guard, bool freeFall, float vertical)
        {
            FlightBehavior behavior = Kite().GetComponent<FlightBehavior>();
            behavior.preventTippingOver = guard;
            behavior.FreeFall = freeFall;
            Host.Axis("Vertical0", vertical);
            // Three hundred frames of held input let the orientation settle before it is read.
            Frames(300);
            return behavior.GetComponent<FlightInfo>().OrientationSignedNormalized;
        }
        // held up, the guard eases the turn and keeps the nose short of straight up (0.5); unguarded it turns over
        Assert.InRange(Orientation(true, false, 1), 0.4f, 0.5f);
        // in free fall, turning up is dropped and turning down stops at straight down (-0.5)
        Assert.InRange(Orientation(false, true, 1), -0.05f, 0.05f);
        Assert.InRange(Orientation(false, true, -1), -0.6f, -0.45f);

        // a direction-based turn toward straight up from 60 degrees is eased by the guard to 0.75 of the input angle
        float Heading(bool guard, out float input)
        {
            GameObject kite = Kite();
            kite.transform.rotation = Quaternion.Euler(0, 0, 60);
            kite.GetComponent<Rigidbody2D>().velocity = (Vector2)(Quaternion.Euler(0, 0, 60) * Vector3.right * 10);
            FlightControls controls = kite.GetComponent<FlightControls>();
            controls.UseDirectionBasedInput = true;
            Host.Set(controls, "responsiveness", 3f);
            kite.GetComponent<FlightBehavior>().preventTippingOver = guard;
            Host.Axis("Vertical0", 1);
            Frames(1);
            input = controls.ForcesFromInput.Angular;
            Frames(1);
            return Vector2.SignedAngle(Vector2.right, kite.GetComponent<Rigidbody2D>().velocity);
        }
        float guarded = Heading(true, out float angle);
        // The gap between the guarded and unguarded headings, divided by the input angle, must lie
        // between -0.3 and -0.2. For example, an input of 20 degrees leaves the guarded heading
        // about 5 degrees short of the unguarded one.
        Assert.InRange((guarded - Heading(false, out _)) / angle, -0.3f, -0.2f);
    }

    [Fact]
    public void AFlierWithoutControlsStillFlies()
    {
        GameObject flier = null;
        Scene(() =>
        {
            flier = PlayScene.Kite("Flier", 0, 100, null);
            // Removing the component inside the build means the kite never runs a frame with
            // FlightControls. The test still expects a speed above 1 and a positive drag.
            Object.DestroyImmediate(flier.GetComponent<FlightControls>());
        });
        Frames(25);
        Assert.True(flier.GetComponent<FlightInfo>().Speed > 1);
        Assert.True(flier.GetComponent<Rigidbody2D>().drag > 0);
    }
}
