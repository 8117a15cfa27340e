using UnityEngine;
using Xunit;

/// <summary>
/// Cue Sport and Four Seasons, played through their scenes: the cue and the ball, the seeds, the
/// disc's seasons and the bird.
/// </summary>
public class PhysicsTests {
    static Vector3 Offset(Vector3 world, float x, float z) {
        return new Vector3(world.x + x, world.y, world.z + z);
    }

    static void TapAt(Vector3 world) {
        Vector3 point = Camera.main.WorldToScreenPoint(world);
        TestHost.Tap(point.x, point.y);
    }

    /// <summary>
    /// Runs frames until the game message holds the text (at most 60 s of game time).
    /// </summary>
    static void RunUntil(string module, string text) {
        for (int i = 0; i < 3600 && !TestHost.Message(module).Contains(text); i++) {
            Host.Frame();
        }
        Assert.Contains(text, TestHost.Message(module));
    }

    static Color Colour(Transform item) {
        return item.gameObject.GetComponent<Renderer>().material.color;
    }

    /// <summary>
    /// Runs frames until a new ball rests on the table (at most 5 s of game time).
    /// </summary>
    static GameObject CueSportNextBall(GameObject ball) {
        for (int i = 0; i < 300 && TestHost.Find("CueSport Target(Clone)") == ball; i++) {
            Host.Frame();
        }
        Host.Frame();
        return TestHost.Find("CueSport Target(Clone)");
    }

    [Fact]
    public void CueSportCueSendsBallIntoPocketForTenPoints() {
        TestHost.Load("scene_cuesport");
        TestHost.Tap(480, 270);
        Assert.Null(TestHost.Find("CueSport Game Camera"));
        // The starting tap's release strikes the first ball along the cue, which lies behind it,
        // up the table and off its edge, where no pocket is: a new ball comes, with no score.
        GameObject first = TestHost.Find("CueSport Target(Clone)");
        GameObject table = TestHost.Find("CueSport Platform");
        GameObject ball = CueSportNextBall(first);
        Assert.True(first == null);
        Assert.Equal(table.transform.position.y + 0.25f, ball.transform.position.y, 2);
        Assert.Contains("SCORE : 0", TestHost.Message("CueSport"));

        // Held three to the left of the ball, where the cue's 4-long collider falls short of it,
        // the release strikes it along the cue, right into the pocket in the middle of that edge.
        Vector3 point = Camera.main.WorldToScreenPoint(Offset(ball.transform.position, -3, 0));
        Host.SetMouse(point.x, point.y, true);
        Host.Run(0.1f);
        Assert.Equal(0f, ball.GetComponent<Rigidbody>().velocity.x);
        Host.SetMouse(point.x, point.y, false);
        Host.Frame();
        Assert.Equal(1000f / 60, ball.GetComponent<Rigidbody>().velocity.x, 2);
        Host.Run(1);

        Assert.True(ball == null);
        Assert.NotNull(TestHost.Find("CueSport Target(Clone)"));
        Assert.Contains("SCORE : 10", TestHost.Message("CueSport"));
        TestHost.NoErrors();
    }

    [Fact]
    public void CueSportCueTouchingTheBallNudgesItAlongTheContact() {
        TestHost.Load("scene_cuesport");
        TestHost.Tap(480, 270);
        GameObject ball = CueSportNextBall(TestHost.Find("CueSport Target(Clone)"));
        // Held to the left of the ball, the cue's collider just reaches it: the contact pushes it
        // right before any release.
        Vector3 point = Camera.main.WorldToScreenPoint(Offset(ball.transform.position, -2.1f, 0));
        Host.SetMouse(point.x, point.y, true);
        Host.Run(0.1f);
        Assert.Equal(2, ball.GetComponent<Rigidbody>().velocity.x, 2);
        TestHost.NoErrors();
    }

    [Fact]
    public void FourSeasonsYearPloughPlantProtectHarvest() {
        TestHost.Load("scene_fourseasons");
        TestHost.Tap(480, 270);
        Assert.Equal("SEASON: AUTUMN\nSCORE: 0\nACTION: PLOUGH\n", TestHost.Message("FourSeasons"));
        GameObject field = TestHost.Find("FourSeasons Platform");
        Vector3 spot = Offset(field.transform.position, -3, -2);
        TapAt(spot);
        Host.Run(1);
        Transform soil = field.transform.GetChild(0);
        Assert.Equal(new Color(0.64705882352f, 0.16470588235f, 0.16470588235f), Colour(soil));

        RunUntil("FourSeasons", "SEASON: WINTER\nSCORE: 0\nACTION: PLANTING");
        TapAt(spot);
        Host.Run(1);
        Assert.Equal(Color.white, Colour(soil));

        // The bird flies from beside the field to the planted sphere: a seed dropped where it
        // will be when the seed comes down (3 units on) drives it off, until summer.
        RunUntil("FourSeasons", "SEASON: SPRING\nSCORE: 0\nACTION: PROTECT");
        int hits = 0;
        while (TestHost.Message("FourSeasons").Contains("SPRING")) {
            GameObject bird = TestHost.Find("FourSeasons Bird(Clone)");
            bool flying = bird != null;
            if (flying) {
                Vector3 at = bird.transform.position;
                float x = soil.position.x - at.x;
                float z = soil.position.z - at.z;
                float length = (float)System.Math.Sqrt(x * x + z * z);
                TapAt(Offset(at, x * 3 / length, z * 3 / length));
            }
            Host.Run(0.3f);
            if (flying && bird == null) {
                hits++;
            }
        }
        Assert.True(hits > 1);
        Assert.True(soil != null);

        Assert.Contains("ACTION: PRODUCE", TestHost.Message("FourSeasons"));
        TapAt(spot);
        Host.Run(1);
        Assert.True(soil == null);
        Assert.Contains("SCORE: 10", TestHost.Message("FourSeasons"));
        RunUntil("FourSeasons", "GAME ENDED.");
        Assert.Contains("SEASON: AUTUMN", TestHost.Message("FourSeasons"));
        TestHost.NoErrors();
    }

    [Fact]
    public void FourSeasonsSeedsWorkOnlyInTheirSeasonAndBirdEatsUnguardedPlants() {
        TestHost.Load("scene_fourseasons");
        TestHost.Tap(480, 270);
        GameObject field = TestHost.Find("FourSeasons Platform");
        Vector3 planted = Offset(field.transform.position, -3, -2);
        Vector3 ploughed = Offset(field.transform.position, 2, 2);
        TapAt(planted);
        TapAt(ploughed);
        Host.Run(1);
        Assert.Equal(2, field.transform.childCount);

        // In winter a seed on the bare field leaves nothing; only soil is planted.
        RunUntil("FourSeasons", "SEASON: WINTER");
        TapAt(planted);
        TapAt(Offset(field.transform.position, 0, 3));
        Host.Run(1);
        Assert.Equal(2, field.transform.childCount);

        // In spring the bird eats the planted sphere and leaves the soil; in summer soil gives no
        // points.
        RunUntil("FourSeasons", "SEASON: SUMMER");
        Assert.Equal(1, field.transform.childCount);
        TapAt(ploughed);
        Host.Run(1);
        Assert.Equal(1, field.transform.childCount);
        Assert.Contains("SCORE: 0", TestHost.Message("FourSeasons"));
        TestHost.NoErrors();
    }
}
