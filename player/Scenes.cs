using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene builders: not engine scenes, but the start's code that makes the blank placeholder objects
/// each scene's scripts look up by name, so that they can run.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Builds the parts every scene shares and returns the main camera, which carries the script.
    /// </summary>
    public static GameObject Shared(string module, Type script) {
        GameObject camera = new GameObject(module + " Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Skybox>();

        GameObject system = new GameObject(module + " Layer System");
        GameObject message = Text(module + " Game Message", system, Vector3.zero, string.Empty);
        message.transform.localScale = new Vector3(1, 0.5f, 1);
        new GameObject(module + " Layer Stage");

        GameObject menu = new GameObject(module + " Game Menu");
        GameObject canvas = UiObject("Canvas", menu, new Vector2(0, 0), new Vector2(Screen.width, Screen.height));
        GameObject button = UiButton(canvas, new Vector2(0, 0), new Vector2(160, 30));
        button.SetActive(false);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        camera.AddComponent(script);
        return camera;
    }

    /// <summary>
    /// A blank cube, quad or sphere, named and placed under a parent at a local position and scale.
    /// </summary>
    public static GameObject Primitive(PrimitiveType type, string name, GameObject parent, Vector3 localPosition, Vector3 localScale) {
        GameObject item = GameObject.CreatePrimitive(type);
        item.name = name;
        if (parent != null) {
            item.transform.SetParent(parent.transform);
        }
        item.transform.localPosition = localPosition;
        item.transform.localScale = localScale;
        return item;
    }

    /// <summary>
    /// A text: a quad without a collider, carrying a TextMesh with that text.
    /// </summary>
    public static GameObject Text(string name, GameObject parent, Vector3 localPosition, string text) {
        GameObject item = Primitive(PrimitiveType.Quad, name, parent, localPosition, Vector3.one);
        UnityEngine.Object.DestroyImmediate(item.GetComponent<BoxCollider>());
        item.AddComponent<TextMesh>().text = text;
        return item;
    }

    /// <summary>
    /// A UI object whose position is a screen point, sized in pixels.
    /// </summary>
    public static GameObject UiObject(string name, GameObject parent, Vector2 position, Vector2 size) {
        GameObject item = new GameObject(name);
        RectTransform rect = item.AddComponent<RectTransform>();
        if (parent != null) {
            item.transform.SetParent(parent.transform);
        }
        rect.position = position;
        rect.sizeDelta = size;
        return item;
    }

    /// <summary>
    /// A button with its child "Text", as the scripts clone it.
    /// </summary>
    public static GameObject UiButton(GameObject parent, Vector2 position, Vector2 size) {
        GameObject button = UiObject("Button", parent, position, size);
        button.AddComponent<Button>();
        UiObject("Text", button, position, size).AddComponent<Text>();
        return button;
    }

    /// <summary>
    /// The boot scene holds the shared parts alone; its script moves on to the home menu.
    /// </summary>
    static void BuildMiniArcadeTwo(GameObject camera) {
    }

    /// <summary>
    /// The home menu: a panel in the middle of the screen holding the scroll panel, its content
    /// canvas, the scrollbar and the hidden button template the script clones for each game.
    /// </summary>
    static void BuildHomeMenu(GameObject camera) {
        GameObject menu = new GameObject("HomeMenu Menu");
        Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        GameObject canvas = UiObject("Canvas", menu, centre, new Vector2(Screen.width, Screen.height));
        GameObject panel = UiObject("Panel", canvas, centre, new Vector2(Screen.width, Screen.height));
        GameObject scroll = UiObject("Panel Scroll", panel, centre, new Vector2(Screen.width * 0.5f, Screen.height));
        UiObject("Canvas", scroll, centre, new Vector2(160, Screen.height));
        UiObject("Scrollbar", panel, centre, new Vector2(20, Screen.height)).AddComponent<Scrollbar>();
        UiButton(panel, centre, new Vector2(160, 40)).SetActive(false);
    }

    /// <summary>
    /// Builds the scene of a module: the shared parts, then the module's own objects.
    /// </summary>
    public static void Build(string module) {
        GameObject camera = Shared(module, Type.GetType(module + "_MainCamera, MiniArcadeTwo"));
        switch (module) {
            case "MiniArcadeTwo": BuildMiniArcadeTwo(camera); break;
            case "HomeMenu": BuildHomeMenu(camera); break;
            case "GameTemplate": break;
            case "Aflip": BuildAflip(camera); break;
            case "PeepAndShoot": BuildPeepAndShoot(camera); break;
            case "MyIslands": BuildMyIslands(camera); break;
            case "SpinMove": BuildSpinMove(camera); break;
            case "CueSport": BuildCueSport(camera); break;
            case "TrashDash": BuildTrashDash(camera); break;
            case "CCTV": BuildCCTV(camera); break;
            case "AbacusLadder": BuildAbacusLadder(camera); break;
            case "OpenSesame": BuildOpenSesame(camera); break;
            case "OddlessEvenmore": BuildOddlessEvenmore(camera); break;
            case "FourSeasons": BuildFourSeasons(camera); break;
            case "TappingApe": BuildTappingApe(camera); break;
            case "LogiconDiaryer": BuildLogiconDiaryer(camera); break;
            case "Inzombia": BuildInzombia(camera); break;
            case "ForcesAndThugs": BuildForcesAndThugs(camera); break;
            case "FighterFingers": BuildFighterFingers(camera); break;
            case "ByteShot": BuildByteShot(camera); break;
        }
    }

    /// <summary>
    /// Registers a builder for every scene the game list names, and the resources the scripts load.
    /// </summary>
    public static void Register() {
        foreach (string module in GameList.Modules()) {
            string name = module;
            Host.RegisterScene(GameList.SceneName(name), () => Build(name));
        }
        Host.RegisterResource("Materials/Material Skybox Plain", new Material(Shader.Find("Skybox/6 Sided")));
        RegisterPrefabs();
    }

    static partial void RegisterPrefabs();
    static partial void BuildAflip(GameObject camera);
    static partial void BuildPeepAndShoot(GameObject camera);
    static partial void BuildMyIslands(GameObject camera);
    static partial void BuildSpinMove(GameObject camera);
    static partial void BuildCueSport(GameObject camera);
    static partial void BuildTrashDash(GameObject camera);
    static partial void BuildCCTV(GameObject camera);
    static partial void BuildAbacusLadder(GameObject camera);
    static partial void BuildOpenSesame(GameObject camera);
    static partial void BuildOddlessEvenmore(GameObject camera);
    static partial void BuildFourSeasons(GameObject camera);
    static partial void BuildTappingApe(GameObject camera);
    static partial void BuildLogiconDiaryer(GameObject camera);
    static partial void BuildInzombia(GameObject camera);
    static partial void BuildForcesAndThugs(GameObject camera);
    static partial void BuildFighterFingers(GameObject camera);
    static partial void BuildByteShot(GameObject camera);
}

/// <summary>
/// Reads the game list the scripts build, so that the start registers exactly the scenes it names.
/// </summary>
class GameList : MiniArcadeTwo_MainCamera {
    public static System.Collections.Generic.List<string> Modules() {
        System.Collections.Generic.List<string> modules = new System.Collections.Generic.List<string>();
        foreach (System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode> item in new GameList().GetGameList()) {
            modules.Add(item.Key);
        }
        return modules;
    }

    public static string SceneName(string module) {
        return new GameList().GetGameList()[module][PROPERTYKEY_GAMESCENENAME].Value;
    }
}
