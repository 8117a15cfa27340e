using UnityEngine;

/// <summary>
/// Scene builders of two board games: Oddless Evenmore (cards and a die) and Forces And Thugs
/// (a 7 x 7 board of territories).
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Oddless Evenmore: on the stage (hidden by the script outside play, except the platform) the
    /// platform, the die resting at its centre, the two players left (human) and right (computer)
    /// with their cards, the playing text under the die, and the deck at the bottom with the card
    /// template the script copies into it. Every card of the deck lies face down.
    /// </summary>
    static partial void BuildOddlessEvenmore(GameObject camera) {
        GameObject stage = GameObject.Find("OddlessEvenmore Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "OddlessEvenmore Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject die = Primitive(PrimitiveType.Cube, "OddlessEvenmore Die", stage, new Vector3(0, 0, -1), Vector3.one);
        Text("New Text", die, new Vector3(0, 0, -0.6f), string.Empty);

        OddlessEvenmorePlayer("OddlessEvenmore Player Human", stage, new Vector3(-3, 0, -1));
        OddlessEvenmorePlayer("OddlessEvenmore Player Computer", stage, new Vector3(3, 0, -1));

        Text("OddlessEvenmore Playing Text", stage, new Vector3(0, -2, -1), string.Empty);

        Vector3 deck = new Vector3(0, -3.5f, -1);
        GameObject pile = new GameObject("OddlessEvenmore Card Deck");
        pile.transform.SetParent(stage.transform);
        pile.transform.localPosition = deck;
        GameObject card = OddlessEvenmoreCard("OddlessEvenmore Card", stage, deck);
        card.transform.Find("New Text").gameObject.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// A player with its card: the card's "New Text" is its back, shown face down; its child
    /// "Card Hand" is the face, turned away from the camera until the card has turned over, and
    /// holds the dealt card's name in its own "New Text".
    /// </summary>
    static void OddlessEvenmorePlayer(string name, GameObject parent, Vector3 localPosition) {
        GameObject player = new GameObject(name);
        player.transform.SetParent(parent.transform);
        player.transform.localPosition = localPosition;
        GameObject card = OddlessEvenmoreCard("Card", player, Vector3.zero);
        card.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = "?";
        GameObject hand = Primitive(PrimitiveType.Quad, "Card Hand", card, new Vector3(0, 0, 0.01f), Vector3.one);
        UnityEngine.Object.DestroyImmediate(hand.GetComponent<BoxCollider>());
        hand.transform.localEulerAngles = new Vector3(180, 0, 0);
        Text("New Text", hand, new Vector3(0, 0, -0.01f), string.Empty);
        hand.SetActive(false);
    }

    /// <summary>
    /// A card: a quad of 1.4 x 2 with a text "New Text" on its face.
    /// </summary>
    static GameObject OddlessEvenmoreCard(string name, GameObject parent, Vector3 localPosition) {
        GameObject card = Primitive(PrimitiveType.Quad, name, parent, localPosition, new Vector3(1.4f, 2, 1));
        UnityEngine.Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        Text("New Text", card, new Vector3(0, 0, -0.01f), string.Empty);
        return card;
    }

    /// <summary>
    /// Forces And Thugs: on the stage the platform and, at its centre, the territory template
    /// ("Unit Sensor", its renderer off, the size of one cell) the script copies 7 x 7 times over
    /// the platform, and the player template whose copies are the two markers. A territory's card
    /// starts turned face down (the first tap turns every card over) and holds its texts: the
    /// coordinates at the top, the owner in the middle, people at the bottom left, farms at the
    /// bottom right.
    /// </summary>
    static partial void BuildForcesAndThugs(GameObject camera) {
        GameObject stage = GameObject.Find("ForcesAndThugs Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "ForcesAndThugs Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        float cell = 10.0f / 7;
        GameObject sensor = Primitive(PrimitiveType.Quad, "ForcesAndThugs Unit Sensor", stage, new Vector3(0, 0, 0.5f), new Vector3(cell, cell, 1));
        sensor.GetComponent<Renderer>().enabled = false;
        GameObject card = Primitive(PrimitiveType.Quad, "ForcesAndThugs Unit Card", sensor, new Vector3(0, 0, -0.01f), new Vector3(0.9f, 0.9f, 1));
        UnityEngine.Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        card.transform.localEulerAngles = new Vector3(180, 0, 0);
        Text("Coord", card, new Vector3(0, 0.3f, -0.01f), string.Empty);
        Text("Owner", card, new Vector3(0, 0, -0.01f), string.Empty);
        Text("People", card, new Vector3(-0.25f, -0.3f, -0.01f), string.Empty);
        Text("Farms", card, new Vector3(0.25f, -0.3f, -0.01f), string.Empty);

        GameObject player = Primitive(PrimitiveType.Quad, "ForcesAndThugs Player", stage, new Vector3(0, 0, 0.5f), new Vector3(cell, cell, 1));
        UnityEngine.Object.DestroyImmediate(player.GetComponent<BoxCollider>());
        Text("Marker", player, new Vector3(0.3f, 0.3f, -0.02f), string.Empty);
    }
}
