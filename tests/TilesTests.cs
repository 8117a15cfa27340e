/*
 * Plays the tile games through their scenes and reads the grid's clones back in a fixed
 * column-then-row order. Abacus Ladder and Closed-Circuit Television show a shared tap counter and
 * its value as base-three digits across four tiles. Tapping Ape blanks the numbered cards that are
 * tapped in order. Aflip labels its cards by their distance from the zero card. Taps go through
 * the shared test host, and holds are built here from raw press and release frames. Every test
 * ends by asserting that no errors were logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The tile games played through their scenes: Abacus Ladder, Closed-Circuit Television, Tapping
/// Ape and Aflip.
/// </summary>
public class TilesTests {
    /// <summary>
    /// The grid's clones by column, then row, as the scripts index their grids.
    /// </summary>
    static List<GameObject> Tiles(string module) {
        // X is rounded to two decimals so that tiles in one column, whose x values differ only by
        // float noise, sort together and are then ordered by y.
        return UnityEngine.Object.FindObjectsOfType<GameObject>()
            .Where(item => item.name.StartsWith(module + " Unit Sensor(Clone)"))
            .OrderBy(item => Math.Round(item.transform.position.x, 2))
            .ThenBy(item => item.transform.position.y)
            .ToList();
    }

    static string Digits(string module) {
        // Gives each tile's digit text in grid order, joined with commas, so the lowest digit
        // comes first.
        return string.Join(",", Tiles(module).Select(tile => TestHost.Text(tile, "New Text")));
    }

    static void Taps(GameObject tile, int count) {
        for (int i = 0; i < count; i++) {
            TestHost.Tap(tile);
        }
    }

    /// <summary>
    /// Holds the press on an object for two frames, then releases it.
    /// </summary>
    static void Hold(GameObject item) {
        // The press is held for two frames at the object's screen point before release, which a
        // single-frame tap does not do.
        Vector3 point = TestHost.ScreenPoint(item);
        Host.SetMouse(point.x, point.y, true);
        Host.Frame();
        Host.Frame();
        Host.SetMouse(point.x, point.y, false);
        Host.Frame();
    }

    [Fact]
    public void AbacusLadderCountsTapsInBaseThreeUntilTheTimeIsUp() {
        TestHost.Load("scene_abacusladder");
        List<GameObject> tiles = Tiles("AbacusLadder");
        Assert.Equal(new[] { Color.red, Color.yellow, Color.green, Color.blue }, tiles.Select(tile => tile.GetComponent<Renderer>().material.color));
        Assert.Equal(new[] { "(-2.5, -2.5)", "(-2.5, 2.5)", "(2.5, -2.5)", "(2.5, 2.5)" }, tiles.Select(tile => ((Vector2)tile.transform.position).ToString()));
        Assert.All(tiles, tile => Assert.Equal(5, tile.GetComponent<Renderer>().bounds.size.x, 3));

        // Four taps give 4 = 1 + 1 * 3, shown as 1,1,0,0 with the lowest digit on the first tile,
        // and every tile's counter reads 4, not only the tapped one's.
        Taps(tiles[3], 4);
        Assert.Equal("1,1,0,0", Digits("AbacusLadder"));
        Assert.All(tiles, tile => Assert.Equal("4", TestHost.Text(tile, "AbacusLadder Unit Sensor Counter")));

        Host.Run(10);
        Assert.Contains("GAME ENDED", TestHost.Message("AbacusLadder"));
        // Once the game has ended, a tap changes neither the counter nor the digits.
        TestHost.Tap(tiles[0]);
        Assert.Equal("4", TestHost.Text(tiles[0], "AbacusLadder Unit Sensor Counter"));
        Assert.Equal("1,1,0,0", Digits("AbacusLadder"));
        TestHost.NoErrors();
    }

    [Fact]
    public void ClosedCircuitTelevisionShowsTheScoreInBaseThree() {
        TestHost.Load("scene_cctv");
        List<GameObject> tiles = Tiles("CCTV");
        Assert.Equal(new[] { Color.red, Color.yellow, Color.green, Color.blue }, tiles.Select(tile => tile.GetComponent<Renderer>().material.color));

        Taps(tiles[0], 5);
        // Five taps give 5 = 2 + 1 * 3, so the digits read 2,1,0,0.
        Assert.Equal("2,1,0,0", Digits("CCTV"));
        Assert.All(tiles, tile => Assert.Equal("5", TestHost.Text(tile, "CCTV Unit Sensor Counter")));
        Assert.Contains("SCORE : 5", TestHost.Message("CCTV"));
        TestHost.NoErrors();
    }

    /// <summary>
    /// 131 = 81 + 50 and 50 = 2 + 1 * 3 + 2 * 9 + 1 * 27: every digit place is used and the
    /// shown digits wrap at 81 while the counter does not.
    /// </summary>
    [Theory]
    [InlineData("scene_abacusladder", "AbacusLadder")]
    [InlineData("scene_cctv", "CCTV")]
    public void CounterDigitsWrapAtEightyOne(string scene, string module) {
        TestHost.Load(scene);
        Taps(Tiles(module)[1], 131);
        Assert.Equal("2,1,2,1", Digits(module));
        // The counter is read from a different tile than the one tapped, since all tiles show the
        // same count.
        Assert.Equal("131", TestHost.Text(Tiles(module)[2], module + " Unit Sensor Counter"));
        TestHost.NoErrors();
    }

    [Fact]
    public void TappingApeBlanksCardsTappedInOrderAndEndsAtNine() {
        TestHost.Load("scene_tappingape");
        Func<GameObject, string> label = card => TestHost.Text(card, "TappingApe Unit Card/New Text");
        List<GameObject> cards = Tiles("TappingApe");
        // The labels are single digits, so a string sort puts them in numeric order and all nine
        // must be present.
        Assert.Equal("1,2,3,4,5,6,7,8,9", string.Join(",", cards.Select(label).OrderBy(text => text)));
        Dictionary<string, GameObject> byLabel = cards.ToDictionary(label);
        Assert.Contains("GOAL: TAP IN ORDER.", TestHost.Message("TappingApe"));

        // The first tap starts play, turns every card over and already counts card 1.
        TestHost.Tap(byLabel["1"]);
        Assert.Equal(string.Empty, label(byLabel["1"]));
        // A forward z of -1 means every card has turned to face away.
        Assert.All(cards, card => Assert.Equal(-1, card.transform.Find("TappingApe Unit Card").forward.z, 3));
        TestHost.Tap(byLabel["3"]);
        Assert.Equal("3", label(byLabel["3"]));

        // Cards 2 to 8 are tapped in order; the game must not end until 9 is tapped.
        for (int number = 2; number <= 8; number++) {
            TestHost.Tap(byLabel["" + number]);
        }
        Assert.DoesNotContain("GAME ENDED", TestHost.Message("TappingApe"));
        TestHost.Tap(byLabel["9"]);
        Assert.All(cards, card => Assert.Equal(string.Empty, label(card)));
        Assert.Equal("TIMER : 9\nSCORE : 9\nGAME ENDED.\nTAP RELOAD.\n", TestHost.Message("TappingApe"));
        TestHost.NoErrors();
    }

    [Fact]
    public void AflipShowsDistancesToTheZeroAndEndsWhenTheZeroIsFlipped() {
        TestHost.Load("scene_aflip");
        Func<GameObject, string> label = card => TestHost.Text(card, "Aflip Unit Card/New Text");
        Func<GameObject, string> flag = card => TestHost.Text(card, "Aflip Unit Card/Aflip Unit Card Flipping");
        List<GameObject> cards = Tiles("Aflip");
        Assert.Equal(121, cards.Count);
        GameObject zero = cards.Single(card => label(card) == "0");
        foreach (GameObject card in cards) {
            Vector3 at = card.transform.position;
            // The sum of the x and y distances is scaled by 11 / 10 and rounded to give grid
            // steps; a card one spacing of 10 / 11 to the right gives 1.
            int steps = (int)Math.Round((Math.Abs(at.x - zero.transform.position.x) + Math.Abs(at.y - zero.transform.position.y)) * 11 / 10);
            // Step 0 gives full shade 1, step 1 also gives 1, and step 5 gives 1 - 4 / 5.5, about
            // 0.273; past 5 the shade is 0 and the label is #.
            float shade = steps == 0 ? 1 : steps <= 5 ? 1 - (steps - 1) / 5.5f : 0;
            Assert.Equal(steps <= 5 ? "" + steps : "#", label(card));
            Assert.Equal(shade, card.transform.Find("Aflip Unit Card/New Text").GetComponent<Renderer>().material.color.r, 3);
        }
        GameObject other = cards.First(card => label(card) != "0");
        Transform otherCard = other.transform.Find("Aflip Unit Card");

        // A tap starts play without flipping; a hold flips the card for two seconds.
        TestHost.Tap(other);
        Assert.Equal(string.Empty, flag(other));
        Hold(other);
        Assert.Equal("1", flag(other));
        // A forward z between -1 and 0.99 means the card is part-way through its turn.
        Assert.InRange(otherCard.forward.z, -1, 0.99f);
        // After 2.1 seconds the flag has cleared and the card is back at zero rotation.
        Host.Run(2.1f);
        Assert.Equal(string.Empty, flag(other));
        Assert.Equal(Vector3.zero, otherCard.eulerAngles);
        Assert.DoesNotContain("GAME ENDED", TestHost.Message("Aflip"));

        Hold(zero);
        string message = TestHost.Message("Aflip");
        Match status = Regex.Match(message, "TIMER : (\\d+)\nSCORE : (\\d+)\nGAME ENDED");
        Assert.True(status.Success, message);
        // Flipping the zero ends the game with the timer and score equal, somewhere from 6 to 8.
        Assert.Equal(status.Groups[1].Value, status.Groups[2].Value);
        Assert.InRange(int.Parse(status.Groups[2].Value), 6, 8);
        // After the end the message is frozen and a hold flips no card.
        Host.Run(3);
        Assert.Equal(message, TestHost.Message("Aflip"));
        Hold(other);
        Assert.Equal(string.Empty, flag(other));
        TestHost.NoErrors();
    }
}
