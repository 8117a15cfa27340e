using UnityEngine;
using Xunit;

/// <summary>
/// The shooting games played through their scenes: Byte Shot, Peep And Shoot, Open Sesame.
/// </summary>
public class ShootingTests {
    /// <summary>
    /// Entering the falling target's lane code and firing scores 10 and brings a new target.
    /// </summary>
    [Fact]
    public void ByteShotCodeOfTheTargetsLaneHitsIt() {
        TestHost.Load("scene_byteshot");
        TestHost.Tap(100, 270);
        GameObject target = TestHost.Find("ByteShot Target(Clone)");
        string code = TestHost.Text(target, "New Text");

        foreach (char digit in code) {
            ByteShotTap(digit.ToString());
        }
        Assert.Contains("SCORE : 0\n\n" + code + "\n", TestHost.Message("ByteShot"));
        ByteShotTap("✓");
        Host.Run(2);

        Assert.Contains("SCORE : 10\n", TestHost.Message("ByteShot"));
        Assert.True(target == null);
        Assert.NotNull(TestHost.Find("ByteShot Target(Clone)"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// The entry keeps its first two digits, ✗ clears it, ✓ with one digit fires nothing, and a
    /// shot up another lane passes the target by.
    /// </summary>
    [Fact]
    public void ByteShotEntryRulesAndAMiss() {
        TestHost.Load("scene_byteshot");
        TestHost.Tap(100, 270);
        GameObject target = TestHost.Find("ByteShot Target(Clone)");
        string code = TestHost.Text(target, "New Text");
        string other = code == "10" ? "01" : "10";

        ByteShotTap(other.Substring(0, 1));
        ByteShotTap("✓");
        Assert.Null(TestHost.Find("ByteShot Projectile(Clone)"));
        ByteShotTap(other.Substring(1, 1));
        ByteShotTap("1");
        Assert.Contains("\n\n" + other + "\n", TestHost.Message("ByteShot"));
        ByteShotTap("✗");
        Assert.EndsWith("SCORE : 0\n\n\n", TestHost.Message("ByteShot"));

        ByteShotTap(other.Substring(0, 1));
        ByteShotTap(other.Substring(1, 1));
        ByteShotTap("✓");
        Assert.NotNull(TestHost.Find("ByteShot Projectile(Clone)"));
        Host.Run(2);

        Assert.Contains("SCORE : 0\n", TestHost.Message("ByteShot"));
        Assert.True(target != null);
        TestHost.NoErrors();
    }

    /// <summary>
    /// Tapping the cell under the target throws a projectile that hits it: 10 points and a new
    /// target.
    /// </summary>
    [Fact]
    public void PeepAndShootTappingTheTargetsCellHitsIt() {
        TestHost.Load("scene_peepandshoot");
        TestHost.Tap(20, 270);
        GameObject target = TestHost.Find("PeepAndShoot Target(Clone)");

        TestHost.Tap(target);
        Host.Run(1);

        Assert.Contains("SCORE : 10\n", TestHost.Message("PeepAndShoot"));
        Assert.True(target == null);
        Assert.NotNull(TestHost.Find("PeepAndShoot Target(Clone)"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// Holding on a cell far from the target throws one projectile at a time, and it misses.
    /// </summary>
    [Fact]
    public void PeepAndShootHoldingThrowsOneAtATimeAndAMissScoresNothing() {
        TestHost.Load("scene_peepandshoot");
        TestHost.Tap(20, 270);
        GameObject target = TestHost.Find("PeepAndShoot Target(Clone)");
        Vector3 point = TestHost.ScreenPoint(target);
        float away = point.x < 480 ? 1 : -1;

        Host.SetMouse(point.x + away * 200, point.y, true);
        Host.Run(0.5f);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), item => item.name == "PeepAndShoot Projectile(Clone)");
        Host.SetMouse(point.x + away * 200, point.y, false);
        Host.Run(2.5f);

        Assert.Contains("SCORE : 0\n", TestHost.Message("PeepAndShoot"));
        Assert.True(target != null);
        TestHost.NoErrors();
    }

    /// <summary>
    /// A ball thrown at the target's cell once all its gates are open scores 10, and the next
    /// target appears.
    /// </summary>
    [Fact]
    public void OpenSesameBallThroughOpenGatesScores() {
        TestHost.Load("scene_opensesame");
        TestHost.Tap(20, 270);
        Host.Frame();
        GameObject target = TestHost.Find("OpenSesame Target(Clone)");
        int gates = target.GetComponent<OpenSesame_Target>().MyRandomGates;

        Host.Run(gates - 1 + 0.1f);
        Assert.True(target.GetComponent<OpenSesame_Target>().IsAllOpened());
        TestHost.Tap(target);
        Host.Run(0.7f);

        Assert.Contains("SCORE : 10\n", TestHost.Message("OpenSesame"));
        Assert.True(target == null);
        Host.Frame();
        Assert.NotNull(TestHost.Find("OpenSesame Target(Clone)"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// A ball that meets a target whose gates are not all open scores nothing and leaves it.
    /// </summary>
    [Fact]
    public void OpenSesameBallAtClosedGatesScoresNothing() {
        GameObject target = null;
        for (int i = 0; i < 40 && (target == null || target.GetComponent<OpenSesame_Target>().MyRandomGates < 2); i++) {
            TestHost.Load("scene_opensesame");
            TestHost.Tap(20, 270);
            Host.Frame();
            target = TestHost.Find("OpenSesame Target(Clone)");
        }

        TestHost.Tap(target);
        Host.Run(0.7f);

        Assert.False(target.GetComponent<OpenSesame_Target>().IsAllOpened());
        Assert.Contains("SCORE : 0\n", TestHost.Message("OpenSesame"));
        Assert.True(target != null);
        TestHost.NoErrors();
    }

    /// <summary>
    /// Taps the Byte Shot button (a bottom-row card of the board) that shows this label; the game
    /// acts on the release, after that frame's message, so one more frame shows the result.
    /// </summary>
    static void ByteShotTap(string label) {
        foreach (GameObject item in Object.FindObjectsOfType<GameObject>()) {
            if (item.name == "ByteShot Unit Card" && item.transform.parent.name.StartsWith("ByteShot Unit Sensor(Clone)") && TestHost.Text(item, "New Text") == label) {
                TestHost.Tap(item);
                Host.Frame();
                return;
            }
        }
        Assert.Fail("no button " + label);
    }
}
