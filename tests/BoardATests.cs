using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Inzombia and My Islands, played from the start through their scenes.
/// </summary>
public class BoardATests {
    [Fact]
    public void InzombiaTappingEveryShieldScoresTen() {
        TestHost.Load("scene_inzombia");
        TestHost.Tap(480, 270);
        GameObject target = TestHost.Find("Inzombia Target(Clone)");
        List<GameObject> shields = new List<GameObject>();
        foreach (Transform shield in target.transform) {
            shields.Add(shield.gameObject);
        }
        Assert.Equal(3, shields.Count);

        TestHost.Tap(shields[0]);
        Assert.Equal(2, target.transform.childCount);
        TestHost.Tap(shields[1]);
        TestHost.Tap(shields[2]);
        Host.Run(0.1f);

        Assert.True(target == null);
        Assert.NotNull(TestHost.Find("Inzombia Target(Clone)"));
        Assert.Contains("SCORE : 10", TestHost.Message("Inzombia"));
        TestHost.NoErrors();
    }

    [Fact]
    public void InzombiaTargetReachingTheCameraIsLostAndAnotherFollows() {
        TestHost.Load("scene_inzombia");
        TestHost.Tap(480, 270);
        GameObject first = TestHost.Find("Inzombia Target(Clone)");
        Assert.NotNull(first);

        Host.Run(4.1f);

        Assert.True(first == null);
        GameObject next = TestHost.Find("Inzombia Target(Clone)");
        Assert.NotNull(next);
        Assert.True(next.transform.position.z > -1);
        Assert.Contains("SCORE : 0", TestHost.Message("Inzombia"));
        TestHost.NoErrors();
    }

    [Fact]
    public void MyIslandsEnteringATargetCellTakesIt() {
        TestHost.Load("scene_myislands");
        TestHost.Tap(480, 270);
        GameObject cell = MyIslandsNearest(MyIslandsTargetCells(new Vector2(5, 5)));

        MyIslandsWalkTo(cell);

        Vector2 grid = MyIslandsGrid(cell);
        Assert.Equal(string.Format("POSITION : ({0}.0, {1}.0)\nAREA TAKEN : True\n", grid.x, grid.y), TestHost.Message("MyIslands"));
        Assert.Equal("✓", cell.transform.Find("MyIslands Unit Card/MyIslands Unit Card Taken").gameObject.GetComponent<TextMesh>().text);
        TestHost.NoErrors();
    }

    [Fact]
    public void MyIslandsTakingAllElevenTargetsEndsTheGame() {
        TestHost.Load("scene_myislands");
        TestHost.Tap(480, 270);
        List<GameObject> cells = MyIslandsTargetCells(new Vector2(-1, -1));
        Assert.Equal(11, cells.Count);

        Assert.DoesNotContain("GAME ENDED.", TestHost.Message("MyIslands"));
        while (cells.Count > 0) {
            GameObject cell = MyIslandsNearest(cells);
            cells.Remove(cell);
            MyIslandsWalkTo(cell);
        }

        Assert.EndsWith("GAME ENDED.\nTAP RELOAD.\n", TestHost.Message("MyIslands"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// The cells holding a target, leaving out one grid cell.
    /// </summary>
    static List<GameObject> MyIslandsTargetCells(Vector2 leftOut) {
        List<GameObject> cells = new List<GameObject>();
        foreach (GameObject item in Object.FindObjectsOfType<GameObject>()) {
            if (item.name == "MyIslands Target(Clone)" && !MyIslandsGrid(item.transform.parent.gameObject).Equals(leftOut)) {
                cells.Add(item.transform.parent.gameObject);
            }
        }
        return cells;
    }

    /// <summary>
    /// The cell nearest to the player along the grid's lines, which it walks.
    /// </summary>
    static GameObject MyIslandsNearest(List<GameObject> cells) {
        Vector3 player = TestHost.Find("MyIslands Player").transform.position;
        GameObject nearest = null;
        float best = Mathf.Infinity;
        foreach (GameObject cell in cells) {
            float distance = Mathf.Abs(cell.transform.position.x - player.x) + Mathf.Abs(cell.transform.position.y - player.y);
            if (distance < best) {
                nearest = cell;
                best = distance;
            }
        }
        return nearest;
    }

    /// <summary>
    /// The grid cell of a tile: the tiles are 10 / 11 wide, centred on the origin.
    /// </summary>
    static Vector2 MyIslandsGrid(GameObject cell) {
        float side = 10.0f / 11;
        return new Vector2(Mathf.FloorToInt(cell.transform.position.x / side + 5.5f), Mathf.FloorToInt(cell.transform.position.y / side + 5.5f));
    }

    /// <summary>
    /// Holds on the cell's column in the player's row, then on the cell, so that the player enters
    /// one cell at a time; each hold lasts a second longer than the way at one unit a second, as the
    /// player slows down near the hit point on the tile's face, half a unit in front of it.
    /// </summary>
    static void MyIslandsWalkTo(GameObject cell) {
        GameObject player = TestHost.Find("MyIslands Player");
        Vector3 corner = new Vector3(cell.transform.position.x, player.transform.position.y, cell.transform.position.z);
        Vector3 start = player.transform.position;
        foreach (Vector3 goal in new Vector3[] { corner, cell.transform.position }) {
            Vector3 point = Camera.main.WorldToScreenPoint(goal);
            Host.SetMouse(point.x, point.y, true);
            Host.Run(Mathf.Abs(goal.x - start.x) + Mathf.Abs(goal.y - start.y) + 1);
            start = goal;
        }
        Host.SetMouse(0, 0, false);
        Host.Frame();
    }
}
