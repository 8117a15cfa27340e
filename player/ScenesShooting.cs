using UnityEngine;

/// <summary>
/// Scene builders of the shooting games: Byte Shot, Peep And Shoot and Open Sesame.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Byte Shot: the platform under the stage layer (the script scales it to 10 x 10 and moves the
    /// stage to depth 0), the unit sensor template at the platform's centre with its card (the
    /// collider the taps look for) and the card's text, and the "Layer Scene" two units in front
    /// of the platform, holding the target and projectile templates out of view to the left. The
    /// falling targets and rising projectiles are moved to that layer's depth, clear of the cards.
    /// The projectile carries its script, which scores a hit on a target.
    /// </summary>
    static partial void BuildByteShot(GameObject camera) {
        GameObject stage = GameObject.Find("ByteShot Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "ByteShot Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject sensor = Primitive(PrimitiveType.Quad, "ByteShot Unit Sensor", platform, new Vector3(0, 0, 0.5f), new Vector3(0.1f, 0.1f, 1));
        UnityEngine.Object.DestroyImmediate(sensor.GetComponent<BoxCollider>());
        GameObject card = Primitive(PrimitiveType.Quad, "ByteShot Unit Card", sensor, Vector3.zero, new Vector3(0.9f, 0.9f, 1));
        Text("New Text", card, Vector3.zero, string.Empty);

        GameObject scene = new GameObject("ByteShot Layer Scene");
        scene.transform.position = new Vector3(0, 0, -2);
        GameObject target = Primitive(PrimitiveType.Cube, "ByteShot Target", scene, new Vector3(-12, 2, 0), new Vector3(1.5f, 1.5f, 1));
        target.AddComponent<Rigidbody>().isKinematic = true;
        Text("New Text", target, Vector3.zero, string.Empty);
        GameObject projectile = Primitive(PrimitiveType.Sphere, "ByteShot Projectile", scene, new Vector3(-12, -2, 0), Vector3.one);
        projectile.AddComponent<Rigidbody>().isKinematic = true;
        projectile.AddComponent<ByteShot_Projectile>();
    }

    /// <summary>
    /// Peep And Shoot: the platform five units behind the origin (the script scales it to 10 x 10;
    /// the cells come one unit in front of it and each target one more), the unit sensor template
    /// at its centre behind it, with the collider the taps look for, its card and the card's text,
    /// a thin target template out of view below, and the projectile template one unit in front of
    /// the origin. A throw's impulse is twice the tapped point, so a projectile from there reaches
    /// the targets' depth in half a second, level with the tapped cell's x and y (the template is
    /// raised by the fall of that half second, less its own height, which the script adds); a
    /// throw at a neighbouring cell passes the target by.
    /// </summary>
    static partial void BuildPeepAndShoot(GameObject camera) {
        GameObject platform = Primitive(PrimitiveType.Quad, "PeepAndShoot Platform", null, new Vector3(0, 0, 5), Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject sensor = Primitive(PrimitiveType.Quad, "PeepAndShoot Unit Sensor", null, new Vector3(0, 0, 6), Vector3.one);
        GameObject card = Primitive(PrimitiveType.Quad, "PeepAndShoot Unit Card", sensor, Vector3.zero, new Vector3(0.9f, 0.9f, 1));
        UnityEngine.Object.DestroyImmediate(card.GetComponent<BoxCollider>());
        Text("New Text", card, Vector3.zero, string.Empty);

        Primitive(PrimitiveType.Cube, "PeepAndShoot Target", null, new Vector3(0, -20, 3), new Vector3(0.8f, 0.8f, 0.1f));
        float size = 0.4f;
        float fall = 0.5f * 9.81f * 0.5f * 0.5f;
        Primitive(PrimitiveType.Sphere, "PeepAndShoot Projectile", null, new Vector3(0, fall - size, -1), new Vector3(size, size, size));
    }

    /// <summary>
    /// Open Sesame: the platform under the stage layer (the script scales it to 10 x 10, moves the
    /// stage to depth 0 and turns the camera to perspective), the hidden unit sensor template at
    /// its centre with the collider the taps look for and its two texts, the target template out
    /// of view below (a gate of two door halves A and B side by side, B a little in front as
    /// sliding doors are, so that a ball meets one of them first, each with a collider the ball's
    /// contacts look for, and the gate's State text "0", closed), and the projectile
    /// template behind the camera. The script throws a ball from two ball depths in front of the
    /// template, so from the camera, with an impulse that flies it along the line of sight to the
    /// tapped cell; the template is raised by the ball's fall over that flight.
    /// </summary>
    static partial void BuildOpenSesame(GameObject camera) {
        GameObject stage = GameObject.Find("OpenSesame Layer Stage");
        GameObject platform = Primitive(PrimitiveType.Quad, "OpenSesame Platform", stage, Vector3.zero, Vector3.one);
        UnityEngine.Object.DestroyImmediate(platform.GetComponent<BoxCollider>());

        GameObject sensor = Primitive(PrimitiveType.Quad, "OpenSesame Unit Sensor", null, new Vector3(0, 0, 0.5f), Vector3.one);
        sensor.GetComponent<Renderer>().enabled = false;
        Text("New Text", sensor, Vector3.zero, string.Empty);
        Text("OpenSesame Unit Sensor Counter", sensor, Vector3.zero, string.Empty);

        GameObject target = new GameObject("OpenSesame Target");
        target.transform.position = new Vector3(0, -30, 0);
        GameObject gate = new GameObject("OpenSesame Target Gate");
        gate.transform.SetParent(target.transform);
        gate.transform.localPosition = Vector3.zero;
        Primitive(PrimitiveType.Cube, "OpenSesame Target Gate A", gate, new Vector3(-0.25f, 0, 0), new Vector3(0.5f, 1, 0.1f));
        Primitive(PrimitiveType.Cube, "OpenSesame Target Gate B", gate, new Vector3(0.25f, 0, -0.4f), new Vector3(0.5f, 1, 0.1f));
        Text("OpenSesame Target Gate State", gate, Vector3.zero, "0");

        float size = 0.5f;
        float speed = 125f / 60f;
        float flight = 1f / speed;
        float fall = 0.5f * 9.81f * flight * flight;
        Primitive(PrimitiveType.Sphere, "OpenSesame Projectile", null, new Vector3(0, fall, camera.transform.position.z - 2 * size), new Vector3(size, size, size));
    }
}
