using UnityEngine;
using Xunit;

/// <summary>
/// The touch games, played with fingers at the screen points of their objects.
/// </summary>
public class TouchTests {
    static Touch F(int id, TouchPhase phase, Vector3 at) {
        return TestHost.Finger(id, phase, at.x, at.y);
    }

    static Vector3 Up(Vector3 at, float dy) {
        return new Vector3(at.x, at.y + dy, 0);
    }

    [Fact]
    public void SpinMoveTurnsThePlayerOnlyWithTwoFingersAndWithTheSenseOfTheMove() {
        TestHost.Load("scene_spinmove");
        GameObject player = TestHost.Find("SpinMove Player");
        Rigidbody body = player.GetComponent<Rigidbody>();
        Vector3 a = new Vector3(700, 270, 0), b = new Vector3(300, 270, 0);
        TestHost.Touch(F(0, TouchPhase.Began, a));
        Assert.StartsWith("TIMER : ", TestHost.Message("SpinMove"));
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, 100)));
        Assert.Equal(0f, body.angularVelocity.z);

        TestHost.Touch(F(0, TouchPhase.Stationary, a), F(1, TouchPhase.Began, b));
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, 100)), F(1, TouchPhase.Stationary, b));
        Assert.True(body.angularVelocity.z > 0);
        float turned = player.transform.eulerAngles.z;
        Host.Run(0.5f);
        Assert.NotEqual(turned, player.transform.eulerAngles.z);
        TestHost.Touch(F(0, TouchPhase.Moved, Up(a, -100)), F(1, TouchPhase.Stationary, b));
        Assert.True(body.angularVelocity.z < 0);
        Assert.Equal(0f, body.angularVelocity.x + body.angularVelocity.y);
        Assert.Equal(TestHost.Find("SpinMove Platform").transform.position, player.transform.position);
        TestHost.NoErrors();
    }

    [Fact]
    public void FighterFingersThreeGreenCellsInAColumnEndTheGameWithTheSecondsLeft() {
        TestHost.Load("scene_fighterfingers");
        Assert.Null(TestHost.Find("FighterFingers Pointer"));
        for (int j = 0; j < 3; j++) {
            Renderer card = Cell(0, j).GetComponent<Renderer>();
            Vector3 at = TestHost.ScreenPoint(card.gameObject);
            TestHost.Touch(F(0, TouchPhase.Began, at));
            GameObject pointer = TestHost.Find("FighterFingers Pointer");
            string digit = card.gameObject.transform.Find("New Text").GetComponent<TextMesh>().text;
            Assert.Matches("^[0-9]$", digit);
            TestHost.Touch(F(0, TouchPhase.Stationary, at), F(1, TouchPhase.Began, new Vector3(800, 100, 0)));
            // The digit d's indicator spans x = d - 5 .. d - 4; a move up steers right, down left.
            float right = pointer.transform.position.x < int.Parse(digit) - 4.5f ? 1 : -1;
            for (int leg = 0; leg < 3 && !card.material.color.Equals(Color.green); leg++, right = -right) {
                TestHost.Touch(F(0, TouchPhase.Moved, Up(at, 20 * right)), F(1, TouchPhase.Stationary, new Vector3(800, 100, 0)));
                for (int frame = 0; frame < 70 && !card.material.color.Equals(Color.green); frame++) {
                    Host.Frame();
                }
            }
            Assert.Equal(Color.green, card.material.color);
            TestHost.Touch(F(0, TouchPhase.Ended, at), F(1, TouchPhase.Ended, new Vector3(800, 100, 0)));
        }
        string message = TestHost.Message("FighterFingers");
        Assert.Contains("GAME ENDED.", message);
        Assert.Null(TestHost.Find("FighterFingers Pointer"));
        int left = int.Parse(message.Split('\n')[0].Substring("TIMER : ".Length));
        Assert.True(left > 0);
        Assert.Contains("SCORE : " + left + "\n", message);
        Assert.Equal(Color.black, Cell(1, 0).GetComponent<Renderer>().material.color);
        TestHost.NoErrors();
    }

    /// <summary>
    /// The card of the board's cell (i, j): i to the right, j up, of the 3 x 3 cells of 10/3.
    /// </summary>
    static GameObject Cell(int i, int j) {
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3((i - 1) * 10 / 3f, (j - 1) * 10 / 3f, -1));
        Ray ray = Camera.main.ScreenPointToRay(point);
        foreach (RaycastHit hit in Physics.RaycastAll(ray)) {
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
        Assert.StartsWith("TIMER : ", TestHost.Message("TrashDash"));
        for (int i = 0; i < 5; i++) {
            TestHost.Touch(F(0, TouchPhase.Stationary, right));
        }
        float turned = player.transform.eulerAngles.z;
        Assert.True(turned > 0 && turned < 10);
        TestHost.Touch(F(0, TouchPhase.Moved, up));
        TestHost.Touch(F(0, TouchPhase.Stationary, up));
        Assert.Equal("ModelDash Walk State", Host.AnimatorState(model));
        TestHost.Touch(F(0, TouchPhase.Ended, up));
        Assert.Equal("ModelDash Idle State", Host.AnimatorState(model));
        Assert.Equal(Color.black, TestHost.Find("Model Nose").GetComponent<Renderer>().material.color);
        TestHost.NoErrors();
    }
}
