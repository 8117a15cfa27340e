using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Oddless Evenmore and Forces And Thugs, played through the scene builders and the scripts.
/// </summary>
public class BoardBTests {
    /// <summary>
    /// Rounds of drag and release on the die until a side has 3; each round's winner follows the
    /// die's parity and the two dealt cards; the next tap on the die ends the game.
    /// </summary>
    [Fact]
    public void OddlessEvenmorePlaysRoundsUntilThreeWins() {
        TestHost.Load("scene_oddlessevenmore");
        Assert.StartsWith("ODDLESS EVENMORE\nTAP TO PLAY.", TestHost.Message("OddlessEvenmore"));
        TestHost.Tap(100, 100);
        Assert.Equal("HUMAN: 0/3\nCOMPUTER: 0/3\n", TestHost.Message("OddlessEvenmore"));

        GameObject die = TestHost.Find("OddlessEvenmore Die");
        int human = 0;
        int computer = 0;
        for (int round = 0; round < 5 && human < 3 && computer < 3; round++) {
            Vector3 point = TestHost.ScreenPoint(die);
            for (int step = 0; step <= 4; step++) {
                Host.SetMouse(point.x, point.y + step * 20, true);
                Host.Frame();
            }
            Assert.True(die.transform.position.y > 1);
            Host.SetMouse(point.x, point.y + 80, false);
            Host.Run(1);
            Assert.Equal(0, die.transform.position.y, 3);

            int number = int.Parse(TestHost.Text(die, "New Text"));
            int cardHuman = OddlessEvenmoreCardIndex("Human");
            int cardComputer = OddlessEvenmoreCardIndex("Computer");
            Assert.NotEqual(cardHuman, cardComputer);
            Assert.Equal(50, TestHost.Find("OddlessEvenmore Card Deck").transform.childCount);
            if ((number % 2 == 0) == (cardHuman > cardComputer)) {
                human++;
            }
            else {
                computer++;
            }
            Assert.Equal(number % 2 == 0 ? "Even: Greater Card Wins" : "Odd: Lesser Card Wins", TestHost.Text(TestHost.Find("OddlessEvenmore Playing Text"), null));
            Assert.Equal(string.Format("HUMAN: {0}/3\nCOMPUTER: {1}/3\n", human, computer), TestHost.Message("OddlessEvenmore"));
            // The cards keep turning, a degree a frame: turned over, they show the hand's face.
            Host.Run(1);
            Assert.True(TestHost.Find("OddlessEvenmore Player Human").transform.Find("Card/Card Hand").gameObject.activeSelf);
        }

        TestHost.Tap(die);
        Assert.EndsWith("GAME ENDED.\nTAP RELOAD.\n", TestHost.Message("OddlessEvenmore"));
        Assert.False(die.activeSelf);
        TestHost.NoErrors();
    }

    /// <summary>
    /// The dealt card's place in the deck's order: rank by rank (A, 2 ... 10, J, Q, K), four suits each.
    /// </summary>
    static int OddlessEvenmoreCardIndex(string player) {
        string card = TestHost.Text(TestHost.Find("OddlessEvenmore Player " + player), "Card/Card Hand/New Text");
        string rank = card.Substring(0, card.Length - 1);
        int value = rank == "A" ? 1 : rank == "J" ? 11 : rank == "Q" ? 12 : rank == "K" ? 13 : int.Parse(rank);
        return (value - 1) * 4 + "♦♣♥♠".IndexOf(card[card.Length - 1]);
    }

    /// <summary>
    /// From (0,0) the human walks to the computer's block, farms each territory it stands on and
    /// fights the neighbouring ones until none is the computer's, the marker's (3,3) last.
    /// </summary>
    [Fact]
    public void ForcesAndThugsSeizesEveryTerritory() {
        TestHost.Load("scene_forcesandthugs");
        Assert.Contains("SEIZE TERRITORIES\nOF ♥.", TestHost.Message("ForcesAndThugs"));
        Dictionary<string, GameObject> cells = ForcesAndThugsCells();
        Assert.Equal(49, cells.Count);
        Assert.Equal(9, ForcesAndThugsOwned(cells, "♥"));

        TestHost.Tap(cells["0,0"]);
        Assert.Matches("^TIMER: \\d+\nTERRITORY : 00\nOWNER : \nFARMS : 0\nPEOPLE : 0\n$", TestHost.Message("ForcesAndThugs"));
        Assert.Equal(Color.gray, cells["0,0"].GetComponent<Renderer>().material.color);
        Assert.Equal(Color.red, cells["3,3"].GetComponent<Renderer>().material.color);

        string[] plan = { "go 1,1", "war 2,2", "go 2,2", "keep 3,3", "war 3,2", "war 2,3", "go 3,2", "war 4,2", "war 4,3",
            "go 2,3", "war 2,4", "war 3,4", "go 3,4", "war 4,4", "war 3,3" };
        string at = "0,0";
        foreach (string step in plan) {
            string target = step.Substring(step.IndexOf(' ') + 1);
            if (step.StartsWith("go")) {
                TestHost.Tap(cells[target]);
                TestHost.TapButton("go");
                Assert.Equal(target, TestHost.Text(ForcesAndThugsMarker(cells), "ForcesAndThugs Unit Card/Coord"));
                at = target;
                for (int i = 0; i < 10; i++) {
                    TestHost.TapButton("farm");
                }
                Assert.Equal("♠", TestHost.Text(cells[at], "ForcesAndThugs Unit Card/Owner"));
                Assert.Equal("100", TestHost.Text(cells[at], "ForcesAndThugs Unit Card/People"));
                continue;
            }
            if (step.StartsWith("keep")) {
                // the marker's territory is refused while another is the computer's
                TestHost.Tap(cells[target]);
                for (int i = 0; i < 10; i++) {
                    TestHost.TapButton("war");
                }
                Assert.Equal("100", TestHost.Text(cells[target], "ForcesAndThugs Unit Card/People"));
                continue;
            }
            for (int round = 0; round < 500 && TestHost.Text(cells[target], "ForcesAndThugs Unit Card/Owner") == "♥"; round++) {
                TestHost.Tap(cells[target]);
                TestHost.TapButton("war");
                TestHost.Tap(cells[at]);
                TestHost.TapButton("farm");
            }
            Assert.Equal(string.Empty, TestHost.Text(cells[target], "ForcesAndThugs Unit Card/Owner"));
        }

        Assert.Equal(0, ForcesAndThugsOwned(cells, "♥"));
        Assert.EndsWith("GAME ENDED.\nTAP RELOAD.\n", TestHost.Message("ForcesAndThugs"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// What the checks refuse: go two cells away or onto the computer's, farm off the marker's
    /// territory, war from a territory the human does not hold.
    /// </summary>
    [Fact]
    public void ForcesAndThugsRefusesActionsOutOfReach() {
        TestHost.Load("scene_forcesandthugs");
        Dictionary<string, GameObject> cells = ForcesAndThugsCells();
        TestHost.Tap(cells["2,0"]);
        TestHost.TapButton("go");
        Assert.Equal("0,0", TestHost.Text(ForcesAndThugsMarker(cells), "ForcesAndThugs Unit Card/Coord"));
        TestHost.TapButton("farm");
        Assert.Equal(string.Empty, TestHost.Text(cells["2,0"], "ForcesAndThugs Unit Card/Owner"));

        TestHost.Tap(cells["1,1"]);
        TestHost.TapButton("go");
        TestHost.Tap(cells["2,2"]);
        TestHost.TapButton("go");
        Assert.Equal("1,1", TestHost.Text(ForcesAndThugsMarker(cells), "ForcesAndThugs Unit Card/Coord"));
        for (int i = 0; i < 10; i++) {
            TestHost.TapButton("war");
        }
        Assert.Equal("100", TestHost.Text(cells["2,2"], "ForcesAndThugs Unit Card/People"));
        TestHost.NoErrors();
    }

    static Dictionary<string, GameObject> ForcesAndThugsCells() {
        Dictionary<string, GameObject> cells = new Dictionary<string, GameObject>();
        foreach (Transform cell in TestHost.Find("ForcesAndThugs Platform").transform) {
            cells[TestHost.Text(cell.gameObject, "ForcesAndThugs Unit Card/Coord")] = cell.gameObject;
        }
        return cells;
    }

    static int ForcesAndThugsOwned(Dictionary<string, GameObject> cells, string owner) {
        int count = 0;
        foreach (GameObject cell in cells.Values) {
            count += TestHost.Text(cell, "ForcesAndThugs Unit Card/Owner") == owner ? 1 : 0;
        }
        return count;
    }

    /// <summary>
    /// The territory holding the human marker (♠).
    /// </summary>
    static GameObject ForcesAndThugsMarker(Dictionary<string, GameObject> cells) {
        foreach (GameObject cell in cells.Values) {
            foreach (Transform child in cell.transform) {
                Transform marker = child.Find("Marker");
                if (marker != null && marker.gameObject.GetComponent<TextMesh>().text == "♠") {
                    return cell;
                }
            }
        }
        return null;
    }
}
