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
    public void HomeMenuListsTheGamesTopToBottomAndOpensOne() {
        TestHost.Load("scene_homemenu");
        List<Button> buttons = Object.FindObjectsOfType<GameObject>()
            .Select(item => item.GetComponent<Button>())
            .Where(button => button != null)
            .OrderByDescending(button => button.gameObject.GetComponent<RectTransform>().position.y)
            .ToList();
        Assert.Equal(new[] { "ABACUS LADDER", "AFLIP", "BYTE SHOT", "INZOMBIA", "OPEN SESAME", "PEEP AND SHOOT", "TAPPING APE" },
            buttons.Select(button => button.gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text));
        TestHost.TapButton("AFLIP");
        Host.Frame();
        Assert.Equal("scene_aflip", Application.loadedLevelName);
        TestHost.NoErrors();
    }

    [Fact]
    public void GameTemplateCountsDownFromTheFirstTapToTheEndingNotice() {
        TestHost.Load("scene_gametemplate");
        Assert.Equal("GAME TEMPLATE\nTAP TO PLAY.\n", TestHost.Message("GameTemplate"));
        TestHost.Tap(480, 270);
        Host.Frame();
        Assert.Equal("TIMER : 9\nSCORE : 0\n", TestHost.Message("GameTemplate"));
        Host.Run(10);
        Assert.Equal("TIMER : 0\nSCORE : 0\nGAME ENDED.\nTAP RELOAD TO CONTINUE.\n", TestHost.Message("GameTemplate"));
        TestHost.NoErrors();
    }

    [Fact]
    public void TemplateButtonsReloadAndGoBackAndAreNoGameTaps() {
        TestHost.Load("scene_gametemplate");
        Vector3 reload = TestHost.Button("↻").GetComponent<RectTransform>().position;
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
        TestHost.TapButton("←");
        Host.Frame();
        Assert.Equal("scene_homemenu", Application.loadedLevelName);
        TestHost.NoErrors();
    }
}
