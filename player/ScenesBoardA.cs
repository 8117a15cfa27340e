using UnityEngine;

/// <summary>
/// Scene builders of two board games: Inzombia and My Islands.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Inzombia: the platform on the stage layer, which the script scales to 10 x 10 and brings
    /// back to the z = 0 plane in front of the perspective camera, and the target template behind
    /// it: an empty object holding three shields stacked along its up axis, the scene's only
    /// colliders, which the script clones at the platform, spins about that axis and moves towards
    /// the camera.
    /// </summary>
    static partial void BuildInzombia(GameObject camera) {
        GameObject stage = GameObject.Find("Inzombia Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "Inzombia Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject target = new GameObject("Inzombia Target");
        target.transform.position = new Vector3(0, 0, 2);
        for (int i = -1; i <= 1; i++) {
            Primitive(PrimitiveType.Cube, "Inzombia Shield", target, new Vector3(0, i * 1.2f, 0), new Vector3(1, 1, 0.25f));
        }
    }

    /// <summary>
    /// My Islands: on the stage layer, the platform the script scales to 10 x 10, and behind its
    /// centre the templates it clones: the unit sensor (an unseen box, one unit deep, whose collider
    /// the taps' rays and the player's trigger find and whose bounds hold the player standing in the
    /// tiles' plane) holding its visible card with the two texts, and the hidden target. The player,
    /// carrying its own script, stands on the centre cell in the tiles' plane.
    /// </summary>
    static partial void BuildMyIslands(GameObject camera) {
        GameObject stage = GameObject.Find("MyIslands Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "MyIslands Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject sensor = Primitive(PrimitiveType.Cube, "MyIslands Unit Sensor", stage, new Vector3(0, 0, 1), Vector3.one);
        sensor.GetComponent<Renderer>().enabled = false;
        GameObject card = Primitive(PrimitiveType.Quad, "MyIslands Unit Card", sensor, new Vector3(0, 0, -0.05f), new Vector3(0.9f, 0.9f, 1));
        UnityEngine.Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        Text("New Text", card, new Vector3(0, -0.25f, -0.01f), string.Empty);
        Text("MyIslands Unit Card Taken", card, new Vector3(0, 0.25f, -0.01f), string.Empty);

        GameObject target = Primitive(PrimitiveType.Sphere, "MyIslands Target", stage, new Vector3(0, 0, 1), new Vector3(0.5f, 0.5f, 0.5f));
        UnityEngine.Object.DestroyImmediate(target.GetComponent<BoxCollider>());

        GameObject player = Primitive(PrimitiveType.Sphere, "MyIslands Player", stage, new Vector3(0, 0, -1), new Vector3(0.5f, 0.5f, 0.5f));
        player.AddComponent<MyIslands_Player>();
    }
}
