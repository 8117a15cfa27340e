using UnityEngine;

/// <summary>
/// Scene builders of the physics games: Cue Sport and Four Seasons.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Cue Sport: the script turns the camera to look straight down, so the table is a flat quad
    /// lying below the camera (the script scales it to 10 x 10). The pockets are triggers named
    /// "CueSport Platform Pocket ..." under the table at its corners and the middles of its left and
    /// right edges, so the script's scaling places
    /// them; the ball template and the cue wait beside the table; the second camera is switched off
    /// by the script.
    /// </summary>
    static partial void BuildCueSport(GameObject camera) {
        Vector3 eye = camera.transform.position;
        Vector3 centre = new Vector3(eye.x, eye.y - 5, eye.z);
        GameObject table = Primitive(PrimitiveType.Quad, "CueSport Platform", null, centre, Vector3.one);
        int index = 1;
        foreach (float x in new float[] { -0.5f, 0.5f }) {
            foreach (float y in new float[] { -0.5f, 0, 0.5f }) {
                GameObject pocket = Primitive(PrimitiveType.Cube, "CueSport Platform Pocket " + index, table, new Vector3(x, y, 0), new Vector3(0.12f, 0.12f, 1));
                pocket.GetComponent<BoxCollider>().isTrigger = true;
                pocket.GetComponent<Renderer>().material.color = Color.black;
                index++;
            }
        }
        // Turned after the pockets are added, so that they turn with it and lie flat in its plane.
        table.transform.eulerAngles = new Vector3(90, 0, 0);
        Primitive(PrimitiveType.Sphere, "CueSport Target", null, new Vector3(centre.x - 7, centre.y + 0.25f, centre.z + 3), new Vector3(0.5f, 0.5f, 0.5f));
        GameObject cue = Primitive(PrimitiveType.Cylinder, "CueSport Player", null, new Vector3(centre.x - 7, centre.y + 0.25f, centre.z - 2), Vector3.one);
        // Lying along z, as it lies behind the ball when the script places it there.
        cue.transform.eulerAngles = new Vector3(90, 0, 0);
        new GameObject("CueSport Game Camera").AddComponent<Camera>();
    }

    /// <summary>
    /// Four Seasons: the script turns the camera to look down, so the field (scaled by the script
    /// to 10 x 10) and the season disc (4 x 4, beside the field) lie flat below it, both on the
    /// stage layer, which the script moves 20 ahead of the camera along z. The disc starts at the
    /// autumn angle, so a game runs one farming year from ploughing to harvest and ends at the next
    /// autumn. The seed template and the bird wait beside the field.
    /// </summary>
    static partial void BuildFourSeasons(GameObject camera) {
        GameObject stage = GameObject.Find("FourSeasons Layer Stage");
        Vector3 eye = camera.transform.position;
        // Local to the stage, which the script moves 20 ahead of the camera along z: this is 2.5
        // below the camera.
        Vector3 below = new Vector3(eye.x, eye.y - 2.5f, -20);
        GameObject field = Primitive(PrimitiveType.Quad, "FourSeasons Platform", stage, below, Vector3.one);
        field.transform.localEulerAngles = new Vector3(90, 0, 0);
        GameObject disc = Primitive(PrimitiveType.Cube, "FourSeasons Disc", stage, new Vector3(below.x - 7, below.y - 0.5f, below.z), Vector3.one);
        Object.DestroyImmediate(disc.GetComponent<BoxCollider>());
        string[] seasons = { "Spring", "Summer", "Autumn", "Winter" };
        for (int i = 0; i < seasons.Length; i++) {
            // The season whose 90 degree band holds the disc's angle lies nearest the top of the
            // screen.
            double angle = (135 - 90 * i) * System.Math.PI / 180;
            GameObject quarter = Primitive(PrimitiveType.Cube, "FourSeasons Disc " + seasons[i], disc, new Vector3(0.25f * (float)System.Math.Sin(angle), 0.55f, 0.25f * (float)System.Math.Cos(angle)), new Vector3(0.45f, 0.1f, 0.45f));
            Object.DestroyImmediate(quarter.GetComponent<BoxCollider>());
        }
        disc.transform.localEulerAngles = new Vector3(0, 180, 0);
        Vector3 side = new Vector3(eye.x + 7, eye.y - 2.25f, eye.z);
        Primitive(PrimitiveType.Sphere, "FourSeasons Projectile", null, new Vector3(side.x, side.y, side.z - 3), new Vector3(0.5f, 0.5f, 0.5f));
        GameObject bird = new GameObject("FourSeasons Bird");
        bird.transform.position = new Vector3(side.x, side.y, side.z + 3);
        Primitive(PrimitiveType.Cube, "FourSeasons Bird Body", bird, Vector3.zero, new Vector3(0.5f, 0.8f, 0.3f));
        Primitive(PrimitiveType.Cube, "FourSeasons Bird Head", bird, new Vector3(0, -0.55f, 0), new Vector3(0.3f, 0.3f, 0.3f));
        Primitive(PrimitiveType.Cube, "FourSeasons Bird Wing Left", bird, new Vector3(-0.55f, 0.1f, 0), new Vector3(0.6f, 0.3f, 0.1f));
        Primitive(PrimitiveType.Cube, "FourSeasons Bird Wing Right", bird, new Vector3(0.55f, 0.1f, 0), new Vector3(0.6f, 0.3f, 0.1f));
        // Lying with its back to the camera and its head (local -y) ahead, as the script turns it
        // while it flies.
        bird.transform.eulerAngles = new Vector3(270, 0, 0);
    }
}
