using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Cue Sport and Four Seasons, played through their scenes.
/// </summary>
public class PhysicsTests {
    static Vector3 Screen(Vector3 world) {
        return Camera.main.WorldToScreenPoint(world);
    }

    static void Hold(Vector3 world, float seconds) {
        Vector3 point = Screen(world);
        Host.SetMouse(point.x, point.y, true);
        Host.Run(seconds);
        Host.SetMouse(point.x, point.y, false);
        Host.Frame();
    }

    [Fact]
    public void CueSportCueSendsBallIntoPocketForTenPoints() {
        TestHost.Load("scene_cuesport");
        TestHost.Tap(480, 270);
        Host.Run(0.1f);
        GameObject table = TestHost.Find("CueSport Platform");
        GameObject ball = TestHost.Find("CueSport Target(Clone)");
        Assert.Equal(table.transform.position.y + 0.25f, ball.transform.position.y, 2);
        Assert.Null(TestHost.Find("CueSport Game Camera"));

        // The cue lies along x to the left of the ball, its 4-long collider just reaching it.
        Hold(ball.transform.position + new Vector3(-2.1f, 0, 0), 0.1f);
        Assert.True(ball.GetComponent<Rigidbody>().velocity.x > 0);
        Host.Run(3);

        Assert.Contains("SCORE : 10", TestHost.Message("CueSport"));
        Assert.True(ball == null);
        Assert.NotNull(TestHost.Find("CueSport Target(Clone)"));
        TestHost.NoErrors();
    }

    [Fact]
    public void CueSportBallOffTableIsReplacedWithoutScore() {
        TestHost.Load("scene_cuesport");
        TestHost.Tap(480, 270);
        Host.Run(0.1f);
        GameObject ball = TestHost.Find("CueSport Target(Clone)");
        Host.Run(5);

        Assert.True(ball == null);
        Assert.NotNull(TestHost.Find("CueSport Target(Clone)"));
        Assert.Contains("SCORE : 0", TestHost.Message("CueSport"));
        TestHost.NoErrors();
    }
}
