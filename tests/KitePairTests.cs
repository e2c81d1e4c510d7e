/*
 * Builds one scene with several independent pairs: a lead and back body under EqualizeLead, a
 * spring with PullTogether, a SlowDownBody, a SpeedUpNear tied to another player, and a Handle set
 * between two transforms. Their effects are checked after one frame, after a Space press, and
 * again after 101 more frames.
 */
using UnityEngine;
using Xunit;

public class KitePairTests : GameTest
{
    /// <summary>
    /// Gravity is off, so any change in velocity comes only from the component under test.
    /// </summary>
    static Rigidbody2D Body(string name, float x, Vector2 velocity)
    {
        Rigidbody2D body = Add<Rigidbody2D>(name, x);
        body.gravityScale = 0;
        body.velocity = velocity;
        return body;
    }

    [Fact]
    public void PairComponentsBrakeTheLeaderPullChangeSpeedsAndPlaceTheHandle()
    {
        Rigidbody2D lead = null, back = null, slow = null, fast = null, handle = null;
        SpringJoint2D spring = null;
        Scene(() =>
        {
            lead = Body("Lead", 2, new Vector2(10, 0));
            back = Body("Back", -2, new Vector2(10, 0));
            EqualizeLead equalize = Add<EqualizeLead>("Equalize");
            equalize.R1 = lead;
            equalize.R2 = back;

            spring = Add<SpringJoint2D>("Puller");
            spring.gameObject.AddComponent<PullTogether>();
            slow = Body("Slow", 100, new Vector2(10, 0));
            slow.gameObject.AddComponent<SlowDownBody>();
            fast = Body("Fast", 200, new Vector2(10, 0));
            SpeedUpNear near = fast.gameObject.AddComponent<SpeedUpNear>();
            near.otherPlayer = slow.gameObject;
            near.speedUpEffect = PlayScene.Line(1, 1);

            handle = Add<Rigidbody2D>("Handle", 0, 50);
            handle.bodyType = RigidbodyType2D.Kinematic;
            Handle h = handle.gameObject.AddComponent<Handle>();
            Host.Set(h, "_parentTransform", PlayScene.Object("Kite", 0, 0).transform);
            Host.Set(h, "_oppositeTransform", PlayScene.Object("Other", 10, 0).transform);
        });
        Frames(1);
        Assert.True(lead.velocity.x < 10 && back.velocity.x > 10);
        // The expected speeds work out to 10 - 0.04 = 9.96 for the slowed body and 10 + 2 = 12 for
        // the sped-up one, each checked to three decimal places.
        Assert.Equal(10 - 10 * 0.02f * 0.2f, slow.velocity.x, 3);
        Assert.Equal(10 + 10 * 1 * 10 * 0.02f, fast.velocity.x, 3);
        // Before any key press the spring is expected to be off.
        Assert.False(spring.enabled);

        Host.Press(KeyCode.Space);
        Frames(1);
        Assert.True(spring.enabled);
        // The handle sits between Kite at x 0 and Other at x 10, and is expected at (1.33, 0) one
        // frame after Space is pressed.
        Assert.Equal(new Vector2(1.33f, 0), handle.position);
        // A further 101 frames after the press the spring is expected to be switched off again.
        Frames(101);
        Assert.False(spring.enabled);
    }
}
