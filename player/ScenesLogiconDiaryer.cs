using UnityEngine;

public static partial class Scenes {
    /// <summary>
    /// Logicon Diaryer: the platform on the stage and, behind the camera, the sensor template the
    /// script clones into a 3 x 3 grid; the sensor's collider takes the taps, its card carries the
    /// label.
    /// </summary>
    static partial void BuildLogiconDiaryer(GameObject camera) {
        GameObject stage = GameObject.Find("LogiconDiaryer Layer Stage");
        Primitive(PrimitiveType.Quad, "LogiconDiaryer Platform", stage, Vector3.zero, Vector3.one);
        GameObject sensor = Primitive(PrimitiveType.Cube, "LogiconDiaryer Unit Sensor", null, new Vector3(0, 0, -20), Vector3.one);
        GameObject card = Primitive(PrimitiveType.Quad, "LogiconDiaryer Unit Card", sensor, new Vector3(0, 0, -0.6f), new Vector3(0.9f, 0.9f, 1));
        Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        Text("New Text", card, new Vector3(0, 0, -0.01f), string.Empty);
    }
}
