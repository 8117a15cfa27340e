using UnityEngine;

/// <summary>
/// Scene builders of the tile games: Abacus Ladder, Closed-Circuit Television, Tapping Ape and
/// Aflip. Each holds a platform and, at its centre, the template sensor its script clones into a
/// grid covering the platform.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Abacus Ladder: the platform and the hidden tile template with its digit and counter texts;
    /// the script makes a 2 x 2 board of coloured tiles from it.
    /// </summary>
    static partial void BuildAbacusLadder(GameObject camera) {
        TilesCounterBoard("AbacusLadder");
    }

    /// <summary>
    /// Closed-Circuit Television: the same board as Abacus Ladder, for its own script.
    /// </summary>
    static partial void BuildCCTV(GameObject camera) {
        TilesCounterBoard("CCTV");
    }

    /// <summary>
    /// Tapping Ape: the platform and the hidden sensor template holding a card whose number faces
    /// the camera until the first tap turns the cards over.
    /// </summary>
    static partial void BuildTappingApe(GameObject camera) {
        TilesCardBoard("TappingApe", string.Empty, false);
    }

    /// <summary>
    /// Aflip: the platform and the hidden sensor template holding a card whose text ("#" until the
    /// script writes a distance) sits on its back, shown while the card flips.
    /// </summary>
    static partial void BuildAflip(GameObject camera) {
        TilesCardBoard("Aflip", "#", true);
    }

    /// <summary>
    /// The platform, a flat square in the stage layer (the script scales it to 10 x 10), and the
    /// template sensor centred one unit behind it (the script puts its clones one unit in front):
    /// a flat tile with the collider taps are cast against, its renderer off so that only the
    /// clones show.
    /// </summary>
    static GameObject TilesSensor(string module) {
        GameObject stage = GameObject.Find(module + " Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, module + " Platform", stage, Vector3.zero, Vector3.one);
        Object.DestroyImmediate(platform.GetComponent<BoxCollider>());
        GameObject sensor = Primitive(PrimitiveType.Quad, module + " Unit Sensor", stage, new Vector3(0, 0, 1), Vector3.one);
        sensor.GetComponent<Renderer>().enabled = false;
        return sensor;
    }

    /// <summary>
    /// The board of the counter games: the sensor is the tile itself, with its digit ("New Text")
    /// in the middle and the score counter below it, both just in front of the tile.
    /// </summary>
    static void TilesCounterBoard(string module) {
        GameObject sensor = TilesSensor(module);
        Text("New Text", sensor, new Vector3(0, 0.1f, -0.1f), string.Empty);
        Text(module + " Unit Sensor Counter", sensor, new Vector3(0, -0.3f, -0.1f), string.Empty);
    }

    /// <summary>
    /// The board of the card games: the sensor holds a thin card with its text ("New Text") on the
    /// front, or on the back turned over so that it reads upright once the card has flipped, and
    /// the card's flipping flag, a text that is never shown.
    /// </summary>
    static void TilesCardBoard(string module, string text, bool back) {
        GameObject sensor = TilesSensor(module);
        GameObject card = Primitive(PrimitiveType.Cube, module + " Unit Card", sensor, Vector3.zero, new Vector3(0.9f, 0.9f, 0.1f));
        Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        GameObject label = Text("New Text", card, new Vector3(0, 0, back ? 0.6f : -0.6f), text);
        if (back) {
            label.transform.localEulerAngles = new Vector3(180, 0, 0);
        }
        GameObject flag = new GameObject(module + " Unit Card Flipping");
        flag.transform.SetParent(card.transform);
        flag.transform.localPosition = Vector3.zero;
        flag.AddComponent<TextMesh>();
    }
}
