using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static host: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene through the host as a user would: taps and touches at screen points.
/// </summary>
public static class TestHost {
    public static void Load(string scene) {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    public static GameObject Find(string name) {
        return GameObject.Find(name);
    }

    public static Vector3 ScreenPoint(GameObject item) {
        return Camera.main.WorldToScreenPoint(item.transform.position);
    }

    public static void Tap(float x, float y) {
        Host.SetMouse(x, y, true);
        Host.Frame();
        Host.SetMouse(x, y, false);
        Host.Frame();
    }

    public static void Tap(GameObject item) {
        Vector3 point = ScreenPoint(item);
        Tap(point.x, point.y);
    }

    public static void TapButton(string label) {
        Vector3 point = Button(label).GetComponent<RectTransform>().position;
        Tap(point.x, point.y);
    }

    public static GameObject Button(string label) {
        foreach (GameObject item in Object.FindObjectsOfType<GameObject>()) {
            Transform text = item.transform.Find("Text");
            if (item.GetComponent<Button>() != null && text != null && text.gameObject.GetComponent<Text>().text == label) {
                return item;
            }
        }
        return null;
    }

    public static void Touch(params Touch[] touches) {
        Host.SetTouches(touches);
        Host.Frame();
        Host.SetTouches();
    }

    public static Touch Finger(int id, TouchPhase phase, float x, float y) {
        Touch touch = new Touch();
        touch.fingerId = id;
        touch.phase = phase;
        touch.position = new Vector2(x, y);
        return touch;
    }

    /// <summary>
    /// The text of the TextMesh at a path under an item (null: the item itself).
    /// </summary>
    public static string Text(GameObject item, string path) {
        Transform text = path == null ? item.transform : item.transform.Find(path);
        return text.gameObject.GetComponent<TextMesh>().text;
    }

    public static string Message(string module) {
        return GameObject.Find(module + " Game Message").GetComponent<TextMesh>().text.Replace("\r\n", "\n");
    }

    public static void NoErrors() {
        Assert.Empty(Host.Exceptions);
    }
}
