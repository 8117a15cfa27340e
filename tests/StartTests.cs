/*
 * Checks the start scenes through their UI. The boot scene hands over to the home menu, and the
 * menu lists the games from top to bottom. Its last game can only be tapped once a drag has
 * scrolled it in. The game template counts down from its first tap, and its reload and back
 * buttons work without starting play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests {
    [Fact]
    public void BootSceneOpensTheHomeMenu() {
        TestHost.Load("scene_miniarcadetwo");
        Assert.Equal("scene_homemenu", Application.loadedLevelName);
        TestHost.NoErrors();
    }

    [Fact]
    public void HomeMenuListsTheGamesTopToBottomScrollsAndOpensTheLast() {
        TestHost.Load("scene_homemenu");
        // Sorting by descending screen height gives the buttons from top to bottom, the order in
        // which the titles are expected.
        List<Button> buttons = Object.FindObjectsOfType<GameObject>()
            .Select(item => item.GetComponent<Button>())
            .Where(button => button != null)
            .OrderByDescending(button => button.gameObject.GetComponent<RectTransform>().position.y)
            .ToList();
        Assert.Equal(new[] { "ABACUS LADDER", "AFLIP", "BYTE SHOT", "INZOMBIA", "OPEN SESAME", "PEEP AND SHOOT", "TAPPING APE" },
            buttons.Select(button => button.gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text));
        // Under the scroll panel's mask the last game is neither shown nor taken, until a drag
        // (begun and ended on BYTE SHOT, so no click) scrolls it in.
        Assert.DoesNotContain("TAPPING APE", Shown());
        TestHost.TapButton("TAPPING APE");
        // The press starts at y 170 and is dragged to y 400 while held, scrolling the list's
        // content upwards.
        Host.SetMouse(480, 170, true);
        Host.Frame();
        Host.SetMouse(480, 400, true);
        Host.Frame();
        TestHost.Tap(480, 400);
        Assert.Equal("scene_homemenu", Application.loadedLevelName);
        Assert.Contains("TAPPING APE", Shown());
        TestHost.TapButton("TAPPING APE");
        Host.Frame();
        Assert.Equal("scene_tappingape", Application.loadedLevelName);
        TestHost.NoErrors();
    }

    static string Shown() {
        System.IO.StringWriter shown = new System.IO.StringWriter();
        // The text shown for the objects under the given name is captured so it can be searched
        // for a game title.
        Program.Show(shown, "gamename");
        return shown.ToString();
    }

    [Fact]
    public void GameTemplateCountsDownFromTheFirstTapToTheEndingNotice() {
        TestHost.Load("scene_gametemplate");
        Assert.Equal("GAME TEMPLATE\nTAP TO PLAY.\n", TestHost.Message("GameTemplate"));
        TestHost.Tap(480, 270);
        // One frame after the first tap, the timer already reads 9.
        Host.Frame();
        Assert.Equal("TIMER : 9\nSCORE : 0\n", TestHost.Message("GameTemplate"));
        Host.Run(10);
        // After ten more seconds the timer is at 0 and the ending notice is appended to the
        // message.
        Assert.Equal("TIMER : 0\nSCORE : 0\nGAME ENDED.\nTAP RELOAD TO CONTINUE.\n", TestHost.Message("GameTemplate"));
        TestHost.NoErrors();
    }

    [Fact]
    public void TemplateButtonsReloadAndGoBackAndAreNoGameTaps() {
        TestHost.Load("scene_gametemplate");
        Vector3 reload = TestHost.Button("↻").GetComponent<RectTransform>().position;
        // A press on the reload button that is released at the screen centre counts neither as a
        // reload nor as a game tap, so the title message stays.
        Host.SetMouse(reload.x, reload.y, true);
        Host.Frame();
        Host.SetMouse(480, 270, false);
        Host.Frame();
        Assert.StartsWith("GAME TEMPLATE", TestHost.Message("GameTemplate"));
        TestHost.Tap(480, 270);
        Assert.StartsWith("TIMER", TestHost.Message("GameTemplate"));
        TestHost.TapButton("↻");
        Host.Frame();
        Host.Frame();
        Assert.Equal("scene_gametemplate", Application.loadedLevelName);
        Assert.StartsWith("GAME TEMPLATE", TestHost.Message("GameTemplate"));
        // The back button returns to the home menu after one frame.
        TestHost.TapButton("←");
        Host.Frame();
        Assert.Equal("scene_homemenu", Application.loadedLevelName);
        TestHost.NoErrors();
    }
}
