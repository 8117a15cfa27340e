using UnityEngine;

/// <summary>
/// Scene builders of the touch games (Spin Move, Fighter Fingers, Trash Dash) and the two prefabs
/// Trash Dash loads.
/// </summary>
public static partial class Scenes {
    /// <summary>
    /// Spin Move: a hidden 10 x 10 platform and a hidden target on the stage, and the player, a bar
    /// with a quad on one end so that its turn shows, which the script pins to the platform's
    /// centre and gives a Rigidbody. Nothing is raycast or touched, so no colliders.
    /// </summary>
    static partial void BuildSpinMove(GameObject camera) {
        GameObject stage = GameObject.Find("SpinMove Layer Stage");
        TouchGamesBare(Primitive(PrimitiveType.Quad, "SpinMove Platform", stage, Vector3.zero, new Vector3(10, 10, 1)));
        TouchGamesBare(Primitive(PrimitiveType.Quad, "SpinMove Target", stage, Vector3.zero, Vector3.one));
        GameObject player = TouchGamesBare(Primitive(PrimitiveType.Cube, "SpinMove Player", stage, new Vector3(0, 0, -0.5f), new Vector3(3, 1, 1)));
        TouchGamesBare(Primitive(PrimitiveType.Quad, "Quad", player, new Vector3(0.4f, 0, -0.51f), new Vector3(0.2f, 1, 1)));
    }

    /// <summary>
    /// Fighter Fingers: the platform on the stage (the script sizes it 10 x 10 and clones the
    /// board's 3 x 3 cells onto it); the unit sensor template at the platform's centre, behind it,
    /// with its hidden renderer, its collider (the pointer's trigger meets the steelyard's copies;
    /// half as wide as a digit, so that the pointer, put between 4 and 5, starts on none) and the
    /// card (raycast by taps) holding the digit's text; and on the indicator layer, in
    /// front of the board, the steelyard (10 x 2, its top half the row of digits the script lays
    /// along it) and the pointer under the digits, a trigger with a kinematic Rigidbody.
    /// </summary>
    static partial void BuildFighterFingers(GameObject camera) {
        GameObject stage = GameObject.Find("FighterFingers Layer Stage");
        TouchGamesBare(Primitive(PrimitiveType.Quad, "FighterFingers Platform", stage, Vector3.zero, Vector3.one));
        GameObject sensor = Primitive(PrimitiveType.Quad, "FighterFingers Unit Sensor", stage, new Vector3(0, 0, 0.5f), Vector3.one);
        sensor.GetComponent<Renderer>().enabled = false;
        sensor.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0);
        GameObject card = Primitive(PrimitiveType.Quad, "FighterFingers Unit Card", sensor, new Vector3(0, 0, -0.01f), new Vector3(0.9f, 0.9f, 1));
        TouchGamesBare(Primitive(PrimitiveType.Quad, "New Text", card, new Vector3(0, 0, -0.01f), Vector3.one)).AddComponent<TextMesh>();

        GameObject indicator = new GameObject("FighterFingers Layer Indicator");
        indicator.transform.position = new Vector3(0, 0, -2);
        TouchGamesBare(Primitive(PrimitiveType.Quad, "FighterFingers Steelyard", indicator, new Vector3(0, -1, 0), new Vector3(10, 2, 1)));
        GameObject pointer = Primitive(PrimitiveType.Cube, "FighterFingers Pointer", indicator, new Vector3(0, -1, 0), new Vector3(0.2f, 1.2f, 1));
        pointer.GetComponent<BoxCollider>().isTrigger = true;
        Rigidbody body = pointer.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        pointer.AddComponent<FighterFingers_Pointer>();
    }

    /// <summary>
    /// Trash Dash: the platform (sized 10 x 10 by the script) and the hidden target on the stage,
    /// the player in front of the platform's centre, which gets the model prefab as its only
    /// child, and the controller layer, which gets the controller prefab.
    /// </summary>
    static partial void BuildTrashDash(GameObject camera) {
        GameObject stage = GameObject.Find("TrashDash Layer Stage");
        TouchGamesBare(Primitive(PrimitiveType.Quad, "TrashDash Platform", stage, Vector3.zero, Vector3.one));
        TouchGamesBare(Primitive(PrimitiveType.Quad, "TrashDash Target", stage, new Vector3(3, 3, 0), Vector3.one));
        GameObject player = new GameObject("TrashDash Player");
        player.transform.SetParent(stage.transform);
        player.transform.localPosition = new Vector3(0, 0, -1);
        new GameObject("TrashDash Layer Controller");
    }

    /// <summary>
    /// Registers the prefabs Trash Dash loads: they are assets, outside every scene.
    /// </summary>
    static partial void RegisterPrefabs() {
        Host.RegisterResource("Prefabs/ModelDash Prefab", TrashDashModelPrefab());
        Host.RegisterResource("Prefabs/ControllerDash Prefab", TrashDashControllerPrefab());
    }

    /// <summary>
    /// The model seen from above: an Animator on the root and the chain body, neck, head and nose,
    /// each with a renderer and a mesh filter. It faces the bottom of the screen, so that the
    /// script's turn for Right (z up, anticlockwise on screen) turns its nose to the right.
    /// </summary>
    static GameObject TrashDashModelPrefab() {
        GameObject model = new GameObject("ModelDash Prefab");
        model.AddComponent<Animator>();
        GameObject body = TouchGamesBare(Primitive(PrimitiveType.Cube, "Model Body", model, Vector3.zero, Vector3.one));
        GameObject neck = TouchGamesBare(Primitive(PrimitiveType.Cube, "Model Neck", body, new Vector3(0, -0.6f, 0), new Vector3(0.3f, 0.3f, 0.3f)));
        GameObject head = TouchGamesBare(Primitive(PrimitiveType.Sphere, "Model Head", neck, new Vector3(0, -1.5f, 0), new Vector3(2, 2, 2)));
        TouchGamesBare(Primitive(PrimitiveType.Sphere, "Model Nose", head, new Vector3(0, -0.6f, 0), new Vector3(0.4f, 0.4f, 0.4f)));
        return model;
    }

    /// <summary>
    /// The on-screen arrows, right of the platform and in front of it: the ControllerDash_Prefab
    /// script on the root (it keeps the held fingers' positions) and a collider for each arrow,
    /// which the game's raycasts look for by name.
    /// </summary>
    static GameObject TrashDashControllerPrefab() {
        GameObject controller = new GameObject("ControllerDash Prefab");
        controller.transform.position = new Vector3(7, -2.5f, -2);
        controller.AddComponent<ControllerDash_Prefab>();
        Primitive(PrimitiveType.Quad, "Controller Up", controller, new Vector3(0, 1, 0), new Vector3(0.9f, 0.9f, 1));
        Primitive(PrimitiveType.Quad, "Controller Down", controller, new Vector3(0, -1, 0), new Vector3(0.9f, 0.9f, 1));
        Primitive(PrimitiveType.Quad, "Controller Left", controller, new Vector3(-1, 0, 0), new Vector3(0.9f, 0.9f, 1));
        Primitive(PrimitiveType.Quad, "Controller Right", controller, new Vector3(1, 0, 0), new Vector3(0.9f, 0.9f, 1));
        return controller;
    }

    /// <summary>
    /// Removes the collider of a placeholder that no raycast or contact looks for.
    /// </summary>
    static GameObject TouchGamesBare(GameObject item) {
        Object.DestroyImmediate(item.GetComponent<BoxCollider>());
        return item;
    }
}
