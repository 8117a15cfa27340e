using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads a scene, runs frames, feeds taps and touches from typed commands and prints
/// what is on screen as text.
/// </summary>
public static class Program {
    const string Help = "commands: tap X Y | down X Y | move X Y | up | touch F PHASE X Y [...] | wait S | show [PREFIX] | quit";

    public static int Main(string[] args) {
        Scenes.Register();
        string scene = args.Length > 0 ? args[0] : "scene_miniarcadetwo";
        Host.LoadScene(scene);
        Console.WriteLine("scene: " + scene);
        Console.WriteLine(Help);
        Run(Console.In, Console.Out);
        return 0;
    }

    /// <summary>
    /// Reads commands until quit or the end of input; after each prints the scene's name when it
    /// changed and the game message when there is one.
    /// </summary>
    public static void Run(System.IO.TextReader input, System.IO.TextWriter output) {
        // Starting from the scene Main loaded means Step reports only later changes; the first
        // frame lets Start methods run and prints any opening message.
        string scene = Application.loadedLevelName;
        Vector2 mouse = Vector2.zero;
        string line;
        Step(output, ref scene, () => Host.Frame());
        while ((line = input.ReadLine()) != null) {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            try {
                switch (words[0]) {
                    case "quit":
                        return;
                    case "tap":
                        // A tap is one frame pressed at the point and then Release's frames with
                        // the button up, so Host sees a down on one frame and an up on a later
                        // one.
                        mouse = new Vector2(Number(words[1]), Number(words[2]));
                        Host.SetMouse(mouse.x, mouse.y, true);
                        Host.Frame();
                        Host.SetMouse(mouse.x, mouse.y, false);
                        Step(output, ref scene, Release);
                        break;
                    case "down":
                    case "move":
                        mouse = new Vector2(Number(words[1]), Number(words[2]));
                        Host.SetMouse(mouse.x, mouse.y, true);
                        Step(output, ref scene, () => Host.Frame());
                        break;
                    case "up":
                        Host.SetMouse(mouse.x, mouse.y, false);
                        Step(output, ref scene, Release);
                        break;
                    case "touch":
                        List<Touch> touches = new List<Touch>();
                        // Each touch takes four words: finger id, phase, x and y. Trailing words
                        // too few for a group are ignored, so "touch 0 began 10 20 5" makes one
                        // touch.
                        for (int i = 1; i + 3 < words.Length; i += 4) {
                            Touch touch = new Touch();
                            touch.fingerId = int.Parse(words[i], CultureInfo.InvariantCulture);
                            // Phase names match ignoring case, so "began" works; an unknown name
                            // throws ArgumentException, which the handler below turns into the
                            // help text.
                            touch.phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[i + 1], true);
                            touch.position = new Vector2(Number(words[i + 2]), Number(words[i + 3]));
                            touches.Add(touch);
                        }
                        Host.SetTouches(touches.ToArray());
                        Step(output, ref scene, () => Host.Frame());
                        // The touches last for this one frame only; clearing them keeps later
                        // commands from repeating them.
                        Host.SetTouches();
                        break;
                    case "wait":
                        Step(output, ref scene, () => Host.Run(Number(words[1])));
                        break;
                    case "show":
                        Step(output, ref scene, () => Host.Frame());
                        // The prefix is cut from the raw line at the first word after "show", so
                        // it keeps inner spaces: "show Big Button" lists names starting with "Big
                        // Button". With no word the prefix is empty and every object matches.
                        Show(output, words.Length > 1 ? line.Substring(line.IndexOf(words[1], 4)) : string.Empty);
                        break;
                    default:
                        output.WriteLine(Help);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
                output.WriteLine(Help);
            }
        }
    }

    /// <summary>
    /// The frame of a release, then one more, so that the message shows what a button click did.
    /// </summary>
    static void Release() {
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// The invariant culture reads "1.5" the same way whatever the machine's locale.
    /// </summary>
    static float Number(string word) {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Runs the frames of a command, then prints the scene when it changed and the game message.
    /// </summary>
    static void Step(System.IO.TextWriter output, ref string scene, Action frames) {
        frames();
        if (Application.loadedLevelName != scene) {
            scene = Application.loadedLevelName;
            output.WriteLine("scene: " + scene);
        }
        // Any active object whose name ends in " Game Message" and whose TextMesh holds non-blank
        // text is echoed line by line, with Windows line breaks folded first.
        foreach (GameObject item in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
            TextMesh text = item.GetComponent<TextMesh>();
            if (item.name.EndsWith(" Game Message") && text != null && text.text.Trim().Length > 0) {
                output.WriteLine("message:");
                foreach (string part in text.text.Replace("\r\n", "\n").Trim().Split('\n')) {
                    output.WriteLine("  " + part);
                }
            }
        }
    }

    /// <summary>
    /// Lists what is on screen: texts, renderers, buttons inside their masks and the state an
    /// animator was told to play, each with its screen point.
    /// </summary>
    public static void Show(System.IO.TextWriter output, string prefix) {
        Camera camera = Camera.main;
        foreach (GameObject item in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
            if (!item.name.StartsWith(prefix)) {
                continue;
            }
            Renderer renderer = item.GetComponent<Renderer>();
            TextMesh text = item.GetComponent<TextMesh>();
            Button button = item.GetComponent<Button>();
            Animator animator = item.GetComponent<Animator>();
            // Computed once: empty unless the animator has been asked to play a state, and
            // non-empty text lets an object print even without a visible renderer.
            string animation = animator != null && Host.AnimatorState(animator) != null ? " animation " + Host.AnimatorState(animator) : string.Empty;
            // Buttons print whatever the camera sees, but only when their point lies inside every
            // mask above them; the size comes from the rectangle's width and height.
            if (button != null && Host.Unmasked(item)) {
                RectTransform rect = item.GetComponent<RectTransform>();
                Transform label = item.transform.Find("Text");
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "button [{0}] at ({1:0}, {2:0}) size {3:0} x {4:0}",
                    label != null ? label.gameObject.GetComponent<Text>().text : string.Empty,
                    rect.position.x, rect.position.y, rect.rect.width, rect.rect.height));
            }
            // Everything else needs a main camera and either a visible renderer or an animator
            // state.
            if (camera == null || (renderer == null || !renderer.isVisible) && animation.Length == 0) {
                continue;
            }
            Vector3 point = camera.WorldToScreenPoint(item.transform.position);
            if (text != null) {
                // An object with blank text is skipped entirely, even if it is animated.
                if (text.text.Trim().Length == 0) {
                    continue;
                }
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "text \"{0}\" at ({1:0}, {2:0}) {3}",
                    text.text.Replace("\r\n", " / ").Replace("\n", " / "), point.x, point.y, item.name));
            }
            else {
                Vector3 angles = item.transform.eulerAngles;
                string line = string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0}, {2:0}) rotation ({3:0}, {4:0}, {5:0})",
                    item.name, point.x, point.y, angles.x, angles.y, angles.z);
                // Colour is added only for a visible renderer, so an object printed only for its
                // animation shows no colour.
                if (renderer != null && renderer.isVisible) {
                    Color colour = renderer.material.color;
                    line += string.Format(CultureInfo.InvariantCulture, " colour ({0:0.##}, {1:0.##}, {2:0.##})", colour.r, colour.g, colour.b);
                }
                output.WriteLine(line + animation);
            }
        }
    }
}
