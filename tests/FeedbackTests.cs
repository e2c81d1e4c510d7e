/*
 * Flies a gravity-free body at x speed 15, spinning at 90, and checks that animator speed, trail
 * width and time, and two input arrows follow it. Between the two checks only the Vertical0 axis
 * changes.
 */
using UnityEngine;
using Xunit;

public class FeedbackTests : GameTest
{
    [Fact]
    public void AnimatorTrailAndInputIndicatorFollowTheFlight()
    {
        Animator animator = null;
        TrailRenderer trail = null;
        GameObject kite = null;
        SpriteRenderer up = null, down = null;
        Scene(() =>
        {
            Rigidbody2D player = Add<FlightInfo>("Player", 0, 0).GetComponent<Rigidbody2D>();
            player.gravityScale = 0;
            player.angularDrag = 0;
            player.velocity = new Vector2(15, 0);
            player.angularVelocity = 90;
            AnimationSpeeder speeder = Add<AnimationSpeeder>("Animation");
            animator = speeder.animator = speeder.gameObject.AddComponent<Animator>();
            speeder.targetPlayer = player;
            speeder.animSpeed = PlayScene.Line(0, 1);
            trail = Add<TrailRenderer>("Trail");
            trail.widthMultiplier = 3;
            trail.time = 2;
            TrailFormer former = trail.gameObject.AddComponent<TrailFormer>();
            former.player = player.gameObject;
            former.velocityInfluence = PlayScene.Line(0, 1);

            kite = PlayScene.Kite("Kite", 0, 100, null);
            SpriteRenderer Indicator(bool isUp)
            {
                InputIndicator indicator = Add<InputIndicator>(isUp ? "Up" : "Down");
                indicator.playerControls = kite.GetComponent<FlightControls>();
                indicator.indicator = new GameObject("Arrow", typeof(SpriteRenderer));
                indicator.isUp = isUp;
                indicator.transitionSpeed = 10;
                return indicator.indicator.GetComponent<SpriteRenderer>();
            }
            up = Indicator(true);
            down = Indicator(false);
        });
        Frames(30);
        // 15 * 0.5 = 7.5 for speed; width 3 * 1.8 * 3 ≈ 16.2 within about 0.05 at precision 1;
        // time 2 * 3 * 0.5 = 3.
        Assert.Equal(15 * 0.5f, animator.speed, 3);
        Assert.Equal(3 * 1.8f * 3, trail.widthMultiplier, 1);
        Assert.Equal(2 * 3 * 0.5f, trail.time, 3);
        Assert.True(up.color.a < 0.1f && down.color.a < 0.1f);

        // Holding Vertical0 at 1 for 30 frames must fade the up arrow in while the down arrow
        // stays transparent.
        Host.Axis("Vertical0", 1);
        Frames(30);
        Assert.True(up.color.a > 0.9f);
        Assert.True(down.color.a < 0.1f);
    }
}
