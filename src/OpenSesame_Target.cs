/*
 * Runs one target clone. On setup it stacks one to four copies of its gate, alternating white
 * upright gates with black turned ones, and once play starts a coroutine marks one gate open per
 * second in order. Each frame, every gate marked open slides its two halves apart. When every gate
 * is open, the coroutines stop and the target destroys itself a second later. Projectiles ask
 * IsAllOpened before scoring.
 */
using UnityEngine;

public class OpenSesame_Target : OpenSesame_MainCamera
{
    public int MyRandomGates { get; set; }

    protected GameObject[] MyGates { get; set; }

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

    protected override void SetItems()
    {
        SetGameObjects();

        MyLang = PROPERTYKEY_ENGLISH;

        // Range(1, 5) excludes the maximum, so a target gets 1 to 4 gates.
        MyRandomGates = UnityEngine.Random.Range(1, 5);
        MyGates = new GameObject[MyRandomGates];
        
        for (int i = 1; i <= MyRandomGates; i++)
        {
            // The template is looked up by exact name on each pass; copies get (Clone) in their
            // names, so the lookup keeps finding the template.
            GameObject go = gameObject.transform.Find(GetModuleName() + " Target Gate").gameObject;

            GameObject goInst = Instantiate(go);
            goInst.transform.SetParent(go.transform.parent);

            Vector3 v3Pos = go.transform.position;
            // Gate i sits i units toward smaller z. Even-numbered gates, counting from 1, are
            // turned 90 degrees about z and coloured black, while odd ones stay white.
            v3Pos = new Vector3(v3Pos.x, v3Pos.y, v3Pos.z - i);
            goInst.transform.position = v3Pos;

            Quaternion quat = go.transform.rotation;

            if ((i % 2) == 0)
            {
                Vector3 v3Rot = quat.eulerAngles;
                v3Rot = new Vector3(v3Rot.x, v3Rot.y, v3Rot.z + 90.0f);

                quat.eulerAngles = v3Rot;
            }

            goInst.transform.rotation = quat;

            foreach (Transform child in goInst.transform)
            {
                // Only the visible halves are recoloured and shown; the State child also has the
                // matching prefix, so it is excluded by name.
                if (child.gameObject.name.StartsWith(GetModuleName() + " Target Gate ") && !child.gameObject.name.EndsWith(GetModuleName() + " Target Gate State"))
                {
                    Color color = Color.white;

                    if ((i % 2) == 0)
                    {
                        color = Color.black;
                    }

                    child.gameObject.GetComponent<Renderer>().material.SetColor("_Color", color);

                    child.gameObject.GetComponent<Renderer>().enabled = true;
                }
            }

            // Gate i is stored at index i - 1, so stored index parity is the opposite of i:
            // MyGates[0] is the unturned gate 1.
            MyGates[i - 1] = goInst;
        }
    }

    protected override System.Collections.IEnumerator SetPlayingTimerStart()
    {
        StartCoroutine(SetAnimatedSequenceStart());

        yield return null;
    }

    protected override void SetUpdate()
    {
        SetGameObjects();

        if (MyGates != null)
        {
            for (int i = 0; i < MyGates.Length; i++)
            {
                // A State text other than 0 means open. The halves move toward points one unit
                // either side of the gate centre at one unit per second: along x for even stored
                // indices, which are the unturned gates, and along y for odd ones, the turned
                // gates.
                if (!MyGates[i].transform.Find(GetModuleName() + " Target Gate" + " State").gameObject.GetComponent<TextMesh>().text.Trim().Equals("0"))
                {
                    float delta = Time.deltaTime * 1;
                    string[] arrKey = { "A", "B" };

                    foreach (string key in arrKey)
                    {
                        GameObject go = MyGates[i].transform.Find(GetModuleName() + " Target Gate " + key).gameObject;
                        Vector3 v3Pos = go.transform.parent.position;

                        if (key.Equals("A"))
                        {
                            if ((i % 2) == 0)
                            {
                                v3Pos = new Vector3(v3Pos.x - 1, v3Pos.y, v3Pos.z);
                            }

                            if ((i % 2) != 0)
                            {
                                v3Pos = new Vector3(v3Pos.x, v3Pos.y - 1, v3Pos.z);
                            }
                        }

                        if (key.Equals("B"))
                        {
                            if ((i % 2) == 0)
                            {
                                v3Pos = new Vector3(v3Pos.x + 1, v3Pos.y, v3Pos.z);
                            }

                            if ((i % 2) != 0)
                            {
                                v3Pos = new Vector3(v3Pos.x, v3Pos.y + 1, v3Pos.z);
                            }
                        }

                        go.transform.position = Vector3.MoveTowards(go.transform.position, v3Pos, delta);
                    }
                }
            }
        }

        if (IsAllOpened())
        {
            // Stops the opening sequence before the target is destroyed one second later.
            StopAllCoroutines();

            Destroy(gameObject, 1.00f);
        }
    }

    protected override void SetTapHold(Vector3 aTapPos)
    {
    }

    protected override void SetTapDown(Vector3 aTapPos)
    {
    }

    private System.Collections.IEnumerator SetAnimatedSequenceStart()
    {
        // Waits until the main camera reports playing, then writes 1 into each gate's State in
        // order with a one-second pause after each, and repeats while play continues. Example:
        // with three gates, all read 1 about two seconds after play starts.
        while (!MyMainCamera.GetComponent<OpenSesame_MainCamera>().GetMyGameState().Equals(GAMESTATE_PLAYING))
        {
            yield return null;
        }

        while (MyMainCamera.GetComponent<OpenSesame_MainCamera>().GetMyGameState().Equals(GAMESTATE_PLAYING))
        {
            for (int i = 0; i < MyGates.Length; i++)
            {
                MyGates[i].transform.Find(GetModuleName() + " Target Gate" + " State").gameObject.GetComponent<TextMesh>().text = "1";

                yield return new WaitForSeconds(1.00f);
            }
        }

        yield return null;
    }

    public virtual bool IsAllOpened()
    {
        bool rVal = true;

        for (int i = 0; i < MyGates.Length; i++)
        {
            // Any gate whose State still reads 0 makes the result false, and the loop stops at the
            // first one.
            if (MyGates[i].transform.Find(GetModuleName() + " Target Gate" + " State").gameObject.GetComponent<TextMesh>().text.Trim().Equals("0"))
            {
                rVal = false;

                break;
            }
        }

        return rVal;
    }
}
