/*
 * Drives the LogiconDiaryer scene through taps and reads its message text: the cards tapped before
 * the 5 become one entry line, and a 5 with nothing pending adds no line.
 */
using UnityEngine;
using Xunit;

public class LogiconDiaryerTests {
    static GameObject Card(string label) {
        foreach (GameObject item in Object.FindObjectsOfType<GameObject>()) {
            if (item.name == "New Text" && item.GetComponent<TextMesh>().text == label) {
                // The label's text object sits two levels below the card, so the card's root
                // object is returned and it is the one that gets tapped.
                return item.transform.parent.parent.gameObject;
            }
        }
        return null;
    }

    [Fact]
    public void FivePutsThePendingCardsIntoTheEntries() {
        TestHost.Load("scene_logicondiaryer");
        Assert.Contains("GOAL: TAP '5' TO ENTER.", TestHost.Message("LogiconDiaryer"));
        TestHost.Tap(20, 270);
        TestHost.Tap(Card("3"));
        TestHost.Tap(Card("7"));
        TestHost.Tap(Card("5"));
        // Each pending card is listed after its position in the entry, 0 for the 3 and 1 for the
        // 7.
        Assert.Contains("ENTRY :\n 0 3, 1 7,\n\n", TestHost.Message("LogiconDiaryer"));
        TestHost.NoErrors();
    }

    [Fact]
    public void FiveWithNothingPendingAddsNoLine() {
        TestHost.Load("scene_logicondiaryer");
        TestHost.Tap(20, 270);
        TestHost.Tap(Card("5"));
        Assert.EndsWith("ENTRY :\n\n", TestHost.Message("LogiconDiaryer"));
        TestHost.NoErrors();
    }
}
