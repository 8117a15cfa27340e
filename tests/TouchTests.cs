/*
 * Plays the touch scenes with simulated fingers placed at the screen points of their objects.
 * SpinMove spins its player only while two fingers are down, in the sense the line between them
 * turns. In FighterFingers, a tap gives a cell a digit, and a second finger then steers a pointer
 * across the board until the digit is entered and the cell turns green; three green cells in a
 * column end the game. TrashDash turns and walks its player while arrow buttons are held.
 * FighterFingersSteer and Cell are helpers used by the FighterFingers tests.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The touch games, played with fingers at the screen points of their objects.
/// </summary>
public class TouchTests {
    /// <summary>
    /// Builds one finger at a point, passing its x and y to the shared test host.
    /// </summary>
    static Touch F(int id, TouchPhase phase, Vector3 at) {
        return TestHost.Finger(id, phase, at.x, at.y);
    }

    /// <summary>
    /// The point moved up the screen by dy, with z set to 0.
    /// </summary>
    static Vector3 Up(Vector3 at, float dy) {
        return new Vector3(at.x, at.y + dy, 0);
    }

    [Fact]
    public void SpinMoveTurnsThePlayerOnlyWithTwoFingersAndWithTheSenseOfTheMove() {
        TestHost.Load("scene_spinmove");
        GameObject player = TestHost.Find("SpinMove Player");
        Rigidbody body = player.GetComponent<Rigidbody>();
        Vector3 a = new Vector3(700, 270, 0), b = new Vector3(300, 270, 0);
        // A single finger starts the timer but gives the player no spin.
        TestHost.Touch(F(0, TouchPhase.Began, a));
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, 100)));
        Assert.StartsWith("TIMER : ", TestHost.Message("SpinMove"));
        Assert.Equal(0f, body.angularVelocity.z);

        // Finger 0 is on the right and finger 1 on the left; moving the right one up turns the
        // line between them, giving a positive spin.
        TestHost.Touch(F(0, TouchPhase.Stationary, a), F(1, TouchPhase.Began, b));
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, 100)), F(1, TouchPhase.Stationary, b));
        Assert.True(body.angularVelocity.z > 0);
        float turned = player.transform.eulerAngles.z;
        Host.Frame();
        float speed = body.angularVelocity.z;
        // One frame after the move, the spin speed is 7.
        Assert.Equal(7f, speed, 3);
        Host.Run(0.5f);
        Assert.NotEqual(turned, player.transform.eulerAngles.z);
        // Without further moves the spin slows, while the player keeps turning.
        Assert.True(body.angularVelocity.z < speed);
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, -100)), F(1, TouchPhase.Stationary, b));
        Assert.True(body.angularVelocity.z < 0);
        // The second finger turning round the first one turns the player as well.
        TestHost.Touch(F(0, TouchPhase.Stationary, Up(a, -100)), F(1, TouchPhase.Moved, Up(b, -100)));
        Assert.True(body.angularVelocity.z > 0);
        // The spin is about z only, and the player stays on the platform's position.
        Assert.Equal(0f, body.angularVelocity.x + body.angularVelocity.y);
        Assert.Equal(TestHost.Find("SpinMove Platform").transform.position, player.transform.position);
        TestHost.NoErrors();
    }

    [Fact]
    public void FighterFingersThreeGreenCellsInAColumnEndTheGameWithTheSecondsLeft() {
        TestHost.Load("scene_fighterfingers");
        // No pointer exists before the first touch.
        Assert.Null(TestHost.Find("FighterFingers Pointer"));
        for (int j = 0; j < 3; j++) {
            Renderer card = Cell(0, j).GetComponent<Renderer>();
            Vector3 at = TestHost.ScreenPoint(card.gameObject);
            TestHost.Touch(F(0, TouchPhase.Began, at));
            string digit = card.gameObject.transform.Find("New Text").GetComponent<TextMesh>().text;
            Assert.Matches("^[0-9]$", digit);
            // The target x is the middle of the digit's span, so digit 7, which spans 2 .. 3, is
            // steered to 2.5.
            FighterFingersSteer(at, int.Parse(digit) - 4.5f, 3, () => card.material.color.Equals(Color.green));
            Assert.Equal(Color.green, card.material.color);
        }
        string message = TestHost.Message("FighterFingers");
        Assert.Contains("GAME ENDED.", message);
        Assert.Null(TestHost.Find("FighterFingers Pointer"));
        // The seconds left are parsed from the first message line and must equal the score.
        int left = int.Parse(message.Split('\n')[0].Substring("TIMER : ".Length));
        Assert.True(left > 0);
        Assert.Contains("SCORE : " + left + "\n", message);
        // A cell off the column that was filled stays black.
        Assert.Equal(Color.black, Cell(1, 0).GetComponent<Renderer>().material.color);
        TestHost.NoErrors();
    }

    [Fact]
    public void FighterFingersOnlyTheCellLastTappedHoldsTheDigitAndTheRoundTimesOut() {
        TestHost.Load("scene_fighterfingers");
        GameObject first = Cell(2, 2), last = Cell(1, 0);
        // Started off the board, the pointer crosses the digits before any cell holds one.
        Vector3 off = new Vector3(100, 270, 0);
        TestHost.Touch(F(0, TouchPhase.Began, off));
        FighterFingersSteer(off, 5, 1, () => false);
        TestHost.NoErrors();
        // A touch the system cancels counts as lifted: the next finger down is a tap again.
        TestHost.Touch(F(1, TouchPhase.Began, TestHost.ScreenPoint(first)));
        TestHost.Touch(F(1, TouchPhase.Canceled, TestHost.ScreenPoint(first)));
        Vector3 at = TestHost.ScreenPoint(last);
        TestHost.Touch(F(0, TouchPhase.Began, at));
        // After the cancelled touch, only the cell tapped last holds a digit; the first one is
        // empty.
        Assert.Equal("", first.transform.Find("New Text").GetComponent<TextMesh>().text);
        Assert.Matches("^[0-9]$", last.transform.Find("New Text").GetComponent<TextMesh>().text);
        // A sweep to one end and back enters every digit.
        FighterFingersSteer(at, -5, 1, () => false);
        FighterFingersSteer(at, 5, 1, () => false);
        Assert.Equal(Color.green, last.GetComponent<Renderer>().material.color);
        Assert.Equal(Color.black, first.GetComponent<Renderer>().material.color);
        Assert.DoesNotContain("GAME ENDED.", TestHost.Message("FighterFingers"));
        Host.Run(10);
        // With no column completed, the round times out with a score of 0, and the pointer is
        // removed.
        Assert.Equal("TIMER : 0\nSCORE : 0\n\nGAME ENDED.\nTAP RELOAD.\n", TestHost.Message("FighterFingers"));
        Assert.Null(TestHost.Find("FighterFingers Pointer"));
        // After the game has ended, a tap gives no cell a digit.
        TestHost.Touch(F(0, TouchPhase.Began, TestHost.ScreenPoint(first)));
        Assert.Equal("", first.transform.Find("New Text").GetComponent<TextMesh>().text);
        TestHost.NoErrors();
    }

    /// <summary>
    /// Holds the first finger at a cell and a second one to its right, and moves the second, which
    /// turns the line between them, to steer the pointer towards x (a move up steers right, down
    /// left; the digit d spans x = d - 5 .. d - 4), then back and on again, until done or the legs
    /// (a board's width each) are over; then lifts both.
    /// </summary>
    static void FighterFingersSteer(Vector3 at, float x, int legs, System.Func<bool> done) {
        // The second finger starts at screen point (800, 100), and its moves are taken relative to
        // this point.
        Vector3 other = new Vector3(800, 100, 0);
        TestHost.Touch(F(0, TouchPhase.Stationary, at), F(1, TouchPhase.Began, other));
        // The pointer's first direction is towards the target: right is 1 when the pointer lies
        // left of x, else -1.
        float right = TestHost.Find("FighterFingers Pointer").transform.position.x < x ? 1 : -1;
        // Each leg reverses the direction, and the loop stops early once done reports true.
        for (int leg = 0; leg < legs && !done(); leg++, right = -right) {
            TestHost.Touch(F(0, TouchPhase.Stationary, at), F(1, TouchPhase.Moved, Up(other, 20 * right)));
            // A leg lasts up to 70 frames, which is meant as a board's width of travel.
            for (int frame = 0; frame < 70 && !done(); frame++) {
                Host.Frame();
            }
        }
        // Both fingers are lifted together, the second at its last moved point.
        TestHost.Touch(F(0, TouchPhase.Ended, at), F(1, TouchPhase.Ended, Up(other, 20 * right)));
    }

    /// <summary>
    /// The card of the board's cell (i, j): i to the right, j up, of the 3 x 3 cells of 10/3.
    /// </summary>
    static GameObject Cell(int i, int j) {
        // The cell centres lie at multiples of 10 / 3 from the origin, so i = 0 gives x = -10 / 3;
        // z = -1 puts the point in front of the board.
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3((i - 1) * 10 / 3f, (j - 1) * 10 / 3f, -1));
        Ray ray = Camera.main.ScreenPointToRay(point);
        foreach (RaycastHit hit in Physics.RaycastAll(ray)) {
            // Only cards whose parent is a clone are taken, so the card the clones are copied from
            // is never returned.
            if (hit.collider.gameObject.name == "FighterFingers Unit Card" && hit.collider.gameObject.transform.parent.name.EndsWith("(Clone)")) {
                return hit.collider.gameObject;
            }
        }
        return null;
    }

    [Fact]
    public void TrashDashHeldArrowsTurnThePlayerAndWalkUntilLiftedOverUp() {
        TestHost.Load("scene_trashdash");
        GameObject player = TestHost.Find("TrashDash Player");
        Animator model = player.transform.GetChild(0).GetComponent<Animator>();
        Vector3 right = TestHost.ScreenPoint(TestHost.Find("Controller Right"));
        Vector3 up = TestHost.ScreenPoint(TestHost.Find("Controller Up"));
        TestHost.Touch(F(0, TouchPhase.Began, right));
        // Five frames held on the right arrow turn the player by between 0 and 10 degrees.
        for (int i = 0; i < 5; i++) {
            TestHost.Touch(F(0, TouchPhase.Stationary, right));
        }
        Assert.StartsWith("TIMER : ", TestHost.Message("TrashDash"));
        float turned = player.transform.eulerAngles.z;
        Assert.True(turned > 0 && turned < 10);
        // Sliding the same finger onto the up arrow starts the walk, and lifting it returns the
        // model to idle.
        TestHost.Touch(F(0, TouchPhase.Moved, up));
        TestHost.Touch(F(0, TouchPhase.Stationary, up));
        Assert.Equal("ModelDash Walk State", Host.AnimatorState(model));
        System.IO.StringWriter shown = new System.IO.StringWriter();
        Program.Show(shown, "ModelDash");
        Assert.Contains("animation ModelDash Walk State", shown.ToString());
        TestHost.Touch(F(0, TouchPhase.Ended, up));
        Assert.Equal("ModelDash Idle State", Host.AnimatorState(model));
        Assert.Equal(Color.black, TestHost.Find("Model Nose").GetComponent<Renderer>().material.color);
        TestHost.NoErrors();
    }

    [Fact]
    public void TrashDashFingersOffTheArrowsDoNothingTwoArrowsActTogetherAndALiftAwayKeepsTheWalk() {
        TestHost.Load("scene_trashdash");
        GameObject player = TestHost.Find("TrashDash Player");
        Animator model = player.transform.GetChild(0).GetComponent<Animator>();
        Vector3 left = TestHost.ScreenPoint(TestHost.Find("Controller Left"));
        Vector3 up = TestHost.ScreenPoint(TestHost.Find("Controller Up"));
        Vector3 away = TestHost.ScreenPoint(player);
        // A finger on the player rather than an arrow neither turns it nor starts any animator
        // state.
        TestHost.Touch(F(0, TouchPhase.Began, away));
        TestHost.Touch(F(0, TouchPhase.Stationary, away));
        TestHost.Touch(F(0, TouchPhase.Ended, away));
        Assert.Equal(0f, player.transform.eulerAngles.z);
        Assert.Null(Host.AnimatorState(model));
        TestHost.Touch(F(0, TouchPhase.Began, left), F(1, TouchPhase.Began, up));
        for (int i = 0; i < 3; i++) {
            TestHost.Touch(F(0, TouchPhase.Stationary, left), F(1, TouchPhase.Stationary, up));
        }
        // Left turns the other way, so the angle wraps to above 350, while up walks at the same
        // time.
        Assert.True(player.transform.eulerAngles.z > 350);
        Assert.Equal("ModelDash Walk State", Host.AnimatorState(model));
        // The finger on up is lifted at a point away from the arrow, and the walk is still going
        // half a second later.
        TestHost.Touch(F(0, TouchPhase.Ended, left), F(1, TouchPhase.Ended, away));
        Host.Run(0.5f);
        Assert.Equal("ModelDash Walk State", Host.AnimatorState(model));
        TestHost.NoErrors();
    }
}
