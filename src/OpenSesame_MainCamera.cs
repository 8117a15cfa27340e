/*
 * Runs the main camera of the Open Sesame round. It finds the scene's sensor, platform, projectile
 * and target templates, then builds a 3 by 3 grid of coloured sensor clones over a square
 * platform. When a tap hits a sensor clone, it launches a projectile. Each frame SetUpdate
 * refreshes any missing references and, while playing, spawns a target clone on a random grid cell
 * if none exists. Projectile and target clones carry subclasses of this type that report back
 * through SetScoreIncrement and GetMyGameState. SetUnits must run after MyPlatform and
 * MyUnitSensor are found, since it parents and positions clones against them.
 */
using UnityEngine;

public class OpenSesame_MainCamera : GameTemplate_MainCamera
{
    /// <summary>
    /// Side length of the square sensor grid. SetUnits makes MAX_SIDEUNITS squared clones, nine at
    /// 3, and SetTargets picks cells in the range 0 to MAX_SIDEUNITS minus 1.
    /// </summary>
    protected const int MAX_SIDEUNITS = 3;
    protected const int MAX_DIGIT = 3;

    /// <summary>
    /// Scene templates found by name in SetGameObjects. The sensor, projectile and target are
    /// copied with Instantiate instead of being used directly in play.
    /// </summary>
    protected GameObject MyUnitSensor { get; set; }
    protected GameObject MyPlatform { get; set; }
    /// <summary>
    /// Sensor clones indexed as [column, row], filled by SetUnits and read by SetTargets to place a
    /// target.
    /// </summary>
    protected GameObject[,] MyGrid { get; set; }
    protected GameObject MyProjectile { get; set; }
    protected GameObject MyTarget { get; set; }

    // Use this for initialization
    void Start()
    {
        SetStart();
    }
    // Update is called once per frame
    void Update()
    {
        SetUpdate();
    }

    protected override string GetModuleName()
    {
        return GAMEITEM_OPENSESAME;
    }

    protected override void SetGameObjects()
    {
        base.SetGameObjects();

        // Each lookup runs only while its reference is null, so calling this every frame from
        // SetUpdate costs a Find only until the object is found.
        if (MyUnitSensor == null)
        {
            MyUnitSensor = GameObject.Find(GetModuleName() + " Unit Sensor");
        }

        if (MyPlatform == null)
        {
            MyPlatform = GameObject.Find(GetModuleName() + " Platform");
        }

        if (MyProjectile == null)
        {
            MyProjectile = GameObject.Find(GetModuleName() + " Projectile");
        }

        if (MyTarget == null)
        {
            MyTarget = GameObject.Find(GetModuleName() + " Target");
        }
    }

    protected override void SetItemsCustomise()
    {
        if (gameObject != null)
        {
            // Switches to a perspective projection; the platform sizing below still reads
            // orthographicSize.
            gameObject.GetComponent<Camera>().orthographic = false;
        }

        // Called with the clone name before SetUnits instantiates a fresh set of sensor clones.
        DestroyByPrefix(GetModuleName() + " Unit Sensor(Clone)");

        GameObject go;

        if (MyUnitSensor != null)
        {
            go = MyUnitSensor;

            go.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        if (MyPlatform != null)
        {
            go = MyPlatform;

            Vector3 v3Scale = Vector3.one;
            // Height is twice orthographicSize and width follows the screen aspect. The float
            // product is divided by Screen.height, so no integer division occurs.
            v3Scale = new Vector3(v3Scale.x, gameObject.GetComponent<Camera>().orthographicSize * 2.0f, v3Scale.z);
            v3Scale = new Vector3(v3Scale.y * Screen.width / Screen.height, v3Scale.y, v3Scale.z);

            // The smaller edge is used for both sides, giving a square that fits the screen.
            // Example: orthographicSize 5 on 1920 by 1080 gives 10 by about 17.8, so the platform
            // becomes 10 by 10.
            float minEdge = Mathf.Min(v3Scale.x, v3Scale.y);
            v3Scale = new Vector3(minEdge, minEdge, v3Scale.z);

            go.transform.localScale = v3Scale;

            go.GetComponent<Renderer>().material.SetColor("_Color", Color.green);

            Vector3 v3Pos = go.transform.parent.position;
            // Multiplying z by zero moves the platform's parent onto the z = 0 plane while keeping
            // x and y.
            v3Pos = new Vector3(v3Pos.x, v3Pos.y, v3Pos.z * 0.00f);
            go.transform.parent.position = v3Pos;

            // Runs after the platform is scaled, because SetUnits sizes and offsets the clones
            // from the platform's renderer bounds.
            SetUnits();
        }

        if (MyGameMessage != null)
        {
            MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
        }

        if (MyProjectile != null)
        {
            go = MyProjectile;

            go.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        if (MyTarget != null)
        {
            go = MyTarget;

            // Gate halves are found by path under the target template's own name and hidden on the
            // template; OpenSesame_Target turns on the halves of the gate copies it makes.
            go.transform.Find(go.name + " Gate" + "/" + go.name + " Gate A").gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            go.transform.Find(go.name + " Gate" + "/" + go.name + " Gate B").gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            go.transform.Find(go.name + " Gate" + "/" + go.name + " Gate A").gameObject.GetComponent<Renderer>().enabled = false;
            go.transform.Find(go.name + " Gate" + "/" + go.name + " Gate B").gameObject.GetComponent<Renderer>().enabled = false;
        }
    }

    protected override void SetTapDown(Vector3 aTapPos)
    {
        // The first tap both starts play and, falling through, fires a shot; once the game has
        // ended, taps do nothing.
        if (MyGameState.Equals(GAMESTATE_READY))
        {
            MyGameState = GAMESTATE_PLAYING;
        }

        if (MyGameState.Equals(GAMESTATE_ENDED))
        {
            return;
        }

        Vector3 tapPos = new Vector3(aTapPos.x, aTapPos.y, 0.00f);
        Ray ray = gameObject.GetComponent<Camera>().ScreenPointToRay(tapPos);

        // RaycastAll returns every collider along the ray, so a sensor clone behind another object
        // still counts.
        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);

        GameObject go;

        foreach (RaycastHit hit in hits)
        {
            go = hit.collider.gameObject;

            // Only sensor clones match this prefix; the template is named without (Clone). The
            // clone's world position becomes the launch force input.
            if (go.name.StartsWith(GetModuleName() + " Unit Sensor(Clone)"))
            {
                SetProjectile(go.transform.position);
            }
        }
    }

    protected virtual void SetUnits()
    {
        if (MyUnitSensor != null)
        {
            // Each call allocates a new grid, replacing any earlier references.
            MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];

            GameObject gm = MyUnitSensor;

            for (int i = 0; i < MAX_SIDEUNITS; i++)
            {
                for (int j = 0; j < MAX_SIDEUNITS; j++)
                {
                    GameObject go = Instantiate(gm, gm.transform.position, Quaternion.identity);

                    go.transform.SetParent(MyPlatform.transform);

                    Vector3 v3Scale = Vector3.one;
                    // Since the clone is parented to the platform, this local scale makes each
                    // cell one third of the platform in x and y.
                    v3Scale = new Vector3(v3Scale.x / MAX_SIDEUNITS, v3Scale.y / MAX_SIDEUNITS, v3Scale.z);
                    go.transform.localScale = v3Scale;

                    Vector3 v3Pos = go.transform.position;
                    // Placed one unit in front of the platform, toward smaller z.
                    v3Pos = new Vector3(v3Pos.x, v3Pos.y, (MyPlatform.transform.position.z - 1.0f));
                    // Cell offset: step by the clone's bounds, shift half a cell to centre it,
                    // then shift back by half the platform so cell 0,0 sits at the lower-left.
                    // Example: a platform 9 wide with cells 3 wide gives x offsets of -3, 0 and 3
                    // from the template's position for i = 0, 1, 2.
                    v3Pos = new Vector3(v3Pos.x + i * go.GetComponent<Renderer>().bounds.size.x, v3Pos.y + j * go.GetComponent<Renderer>().bounds.size.y, v3Pos.z);
                    v3Pos = new Vector3(v3Pos.x + 0.5f * go.GetComponent<Renderer>().bounds.size.x, v3Pos.y + 0.5f * go.GetComponent<Renderer>().bounds.size.y, v3Pos.z);
                    v3Pos = new Vector3(v3Pos.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, v3Pos.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, v3Pos.z);
                    go.transform.position = v3Pos;

                    go.GetComponent<Renderer>().enabled = true;

                    Color color = Color.white;

                    // Colour cycles with (2i + j) mod 4: 0 is red, 1 yellow, 2 green, 3 blue.
                    // Example: cell 1,1 gives 3, blue; cell 2,2 gives 6 mod 4 = 2, green.
                    if ((i * 2.0f + j * 1.0f) % 4.0f == 0.0f)
                    {
                        color = Color.red;
                    }

                    if ((i * 2.0f + j * 1.0f) % 4.0f == 1.0f)
                    {
                        color = Color.yellow;
                    }

                    if ((i * 2.0f + j * 1.0f) % 4.0f == 2.0f)
                    {
                        color = Color.green;
                    }

                    if ((i * 2.0f + j * 1.0f) % 4.0f == 3.0f)
                    {
                        color = Color.blue;
                    }

                    go.GetComponent<Renderer>().material.SetColor("_Color", color);

                    // Both text meshes start at 0; the child named New Text is hidden, while the
                    // counter child's renderer is left as it was.
                    go.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + 0;

                    go.transform.Find("New Text").gameObject.GetComponent<Renderer>().enabled = false;

                    go.transform.Find(GetModuleName() + " Unit Sensor Counter").gameObject.GetComponent<TextMesh>().text = string.Empty + 0;

                    MyGrid[i, j] = go;
                }
            }
        }
    }

    protected override SimpleJSON.JSONClass GetLangList()
    {
        // Each language entry gets its instruction, timer, score and ending texts blanked, and
        // only English gets values filled in.
        SimpleJSON.JSONClass rVal = base.GetLangList();

        System.Collections.IEnumerator iE = rVal.GetEnumerator();

        while (iE.MoveNext())
        {
            string key = ((System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode>)iE.Current).Key;

            rVal[string.Empty + key][LANGKEY_INSTRUCTIONS] = new SimpleJSON.JSONData(string.Empty);
            rVal[string.Empty + key][LANGKEY_TIMER] = new SimpleJSON.JSONData(string.Empty);
            rVal[string.Empty + key][LANGKEY_SCORE] = new SimpleJSON.JSONData(string.Empty);

            rVal[string.Empty + key][LANGKEY_ENDINGNOTICE] = new SimpleJSON.JSONData(string.Empty);

            if (key.Equals(PROPERTYKEY_ENGLISH))
            {
                // The instructions open with the language's entry keyed by the module name,
                // followed by fixed lines joined with CRLF.
                rVal[string.Empty + key][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", string.Empty + rVal[string.Empty + key][string.Empty + GetModuleName()].Value, "Tap To Play.", "Goal: Tap\r\ntiming to\r\nscore.");
                rVal[string.Empty + key][LANGKEY_TIMER].Value = "Timer";
                rVal[string.Empty + key][LANGKEY_SCORE].Value = "Score";

                rVal[string.Empty + key][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
            }
        }

        return rVal;
    }

    protected virtual void SetProjectile(Vector3 aPoint)
    {
        // Shots fire only while playing. A projectile clone still found by name blocks a new one
        // until it is destroyed after a second or on a score.
        if (!MyGameState.Equals(GAMESTATE_PLAYING))
        {
            return;
        }

        GameObject goExisting = GameObject.Find(MyProjectile.name + "(Clone)");

        if (goExisting != null)
        {
            return;
        }

        GameObject go = MyProjectile;

        GameObject projectile = Instantiate(go, go.transform.position, go.transform.rotation);

        Vector3 v3Pos = go.transform.position;
        // The start point is the template's position moved forward by twice its depth, not the
        // tapped sensor's position.
        v3Pos = new Vector3(v3Pos.x, v3Pos.y, v3Pos.z + go.GetComponent<Renderer>().bounds.size.z * 2.0f);
        projectile.transform.position = v3Pos;

        // A new Standard material for each shot gives each projectile its own random colour.
        Color randomColor = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
        projectile.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
        projectile.GetComponent<Renderer>().material.SetColor("_Color", randomColor);

        projectile.GetComponent<Renderer>().enabled = true;

        // One physics step's worth, so launch strength is the same at any frame rate.
        float delta = Time.fixedDeltaTime * 125;

        if (projectile.GetComponent<Rigidbody>() == null)
        {
            projectile.AddComponent<Rigidbody>();
        }

        projectile.GetComponent<Rigidbody>().isKinematic = false;
        projectile.GetComponent<Rigidbody>().useGravity = true;

        // The impulse is the sensor position scaled by delta, so cells farther from the world
        // origin push harder in their own direction. A fixed forward impulse of ten times delta
        // then drives the projectile along +z.
        projectile.GetComponent<Rigidbody>().AddForceAtPosition((aPoint * delta), projectile.transform.position, ForceMode.Impulse);
        projectile.GetComponent<Rigidbody>().AddForce((Vector3.forward * delta) * 10f, ForceMode.Impulse);

        // This component lets the clone score when it collides with a gate.
        if (projectile.GetComponent<OpenSesame_Projectile>() == null)
        {
            projectile.AddComponent<OpenSesame_Projectile>();
        }

        // The clone lives at most one second, whether or not it hits.
        Destroy(projectile, 1.00f);
        // Its own material goes with it.
        Destroy(projectile.GetComponent<Renderer>().material, 1.00f);
    }

    protected override void SetUpdate()
    {
        base.SetUpdate();

        // SetGameObjects reruns each frame to recover references that were null, and SetTargets
        // then keeps a target present.
        SetGameObjects();

        SetTargets();
    }

    protected virtual void SetTargets()
    {
        // Targets spawn only while playing and only when no target clone is found, so a new one
        // appears once the last is gone.
        if (!MyGameState.Equals(GAMESTATE_PLAYING))
        {
            return;
        }

        GameObject goExisting = GameObject.Find(MyTarget.name + "(Clone)");

        if (goExisting != null)
        {
            return;
        }

        GameObject go = MyTarget;

        GameObject target = Instantiate(go, go.transform.position, go.transform.rotation);

        // Random.Range with ints excludes the maximum, so both indices fall in 0 to 2 and every
        // grid cell can be chosen.
        int unitX = UnityEngine.Random.Range(0, MAX_SIDEUNITS);
        int unitY = UnityEngine.Random.Range(0, MAX_SIDEUNITS);

        // The target is placed on the chosen sensor's position, so SetUnits must have filled
        // MyGrid first.
        Vector3 v3Pos = MyGrid[unitX, unitY].transform.position;
        target.transform.position = v3Pos;

        if (target.GetComponent<OpenSesame_Target>() == null)
        {
            target.AddComponent<OpenSesame_Target>();
        }
    }

    public virtual void SetScoreIncrement()
    {
        // Called by a projectile when it hits a target whose gates are all open; each such hit
        // adds 10.
        MyPlayingScore += 10f;
    }

    public string GetMyGameState()
    {
        // Gives target clones read access to the state, which they poll to time their gates.
        return MyGameState;
    }
}
