/*
 * Builds and runs an island-capture board. The camera scales a square platform to fit the view and
 * fills it with an 11 by 11 grid of cloned sensor tiles. It labels tiles marked "#" with their
 * step distance from tiles marked "0", then scatters 11 target markers on distinct tiles.
 * SetItemsCustomise relies on SetGameObjects having found the scene objects, and it calls
 * SetUnits, which calls SetTargetsSpawn once MyGrid is full. Holding a tap moves the player toward
 * the tile under the pointer. Whether a tile is taken lives only in its "Unit Card Taken" text,
 * which SetTerritoryTaken writes and GetTerritoryTaken, IsWon and GetGameStatus read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using SimpleJSON;

/// <summary>
/// The player object runs a subclass of this class, so members it does not override also run on the
/// player.
/// </summary>
public class MyIslands_MainCamera : GameTemplate_MainCamera
{
    //CUSTOMISE FIELDS

    protected const int                                 MAX_SIDEUNITS               = 11;
    protected const string                              DIGIT_ORIGIN                = "0";
    /// <summary>
    /// Keys added to every language entry in GetLangList and printed in upper case by
    /// GetGameStatus.
    /// </summary>
    protected const string                              LANGKEY_POSITION            = "langkey_position";
    protected const string                              LANGKEY_AREATAKEN           = "langkey_areataken";

    /// <summary>
    /// Scene template for one grid tile. SetUnits clones it 121 times, and the clones are
    /// recognised later by the "(Clone)" suffix that Instantiate appends to their names.
    /// </summary>
    protected UnityEngine.GameObject                    MyUnitSensor
    {
        get;
        set;
    }

    /// <summary>
    /// Board surface. SetItemsCustomise scales it to a square, and every tile becomes its child.
    /// </summary>
    protected UnityEngine.GameObject                    MyPlatform
    {
        get;
        set;
    }

    /// <summary>
    /// Tiles indexed [h, v], with h stepping along world x and v along world y from the platform's
    /// minimum corner. The array stays null until SetUnits runs.
    /// </summary>
    protected UnityEngine.GameObject[,]                 MyGrid
    {
        get;
        set;
    }

    /// <summary>
    /// Template for the target markers. Its own renderer is hidden, and SetTargetsSpawn clones it
    /// onto tiles.
    /// </summary>
    protected UnityEngine.GameObject                    MyTarget
    {
        get;
        set;
    }

    /// <summary>
    /// Moved by SetTapHold; its world position decides which tile GetGameStatus inspects.
    /// </summary>
    protected UnityEngine.GameObject                    MyPlayer
    {
        get;
        set;
    }

    //CUSTOMISE FIELDS

    // Use this for initialization
    void                                                Start                       ()
    {
        SetStart                                        ();
    }

    // Update is called once per frame
    void                                                Update                      ()
    {
        SetUpdate                                       ();
    }

    //CUSTOMISE METHODS

    protected override string                           GetModuleName               ()
    {
        return GAMEITEM_MYISLANDS;
    }

    protected override void                             SetGameObjects              ()
    {
        base.SetGameObjects                             ();
        // Each lookup runs only while its field is null, so repeated calls search by name only
        // until the object is found; the player subclass calls this every frame.
        if (MyUnitSensor == null)
        {         
            MyUnitSensor                                = GameObject.Find(GetModuleName() + " Unit Sensor");
        }

        if (MyPlatform == null)
        {           
            MyPlatform                                  = GameObject.Find(GetModuleName() + " Platform");
        }

        if (MyTarget == null)
        {           
            MyTarget                                    = GameObject.Find(GetModuleName() + " Target");
        }

        if (MyPlayer == null)
        {           
            MyPlayer                                    = GameObject.Find(GetModuleName() + " Player");
        }
    }

    protected override void                             SetItemsCustomise           ()
    {          
        // Called with the clone-name prefixes of tiles and targets before SetUnits creates new
        // clones carrying the same prefixes.
        DestroyByPrefix                                 (MyUnitSensor.name + "(Clone)");
        DestroyByPrefix                                 (MyTarget.name + "(Clone)");

        GameObject go;      
        if (MyUnitSensor != null)
        {
            go                                          = MyUnitSensor.transform.Find(GetModuleName() + " Unit Card").gameObject;
            // Only the template's card is changed here; every tile cloned later copies this
            // renderer setting.
            go.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }

        if (MyPlatform != null)
        {
            go                                          = MyPlatform;           
            Vector3 scale                               = Vector3.one;
            // Visible height is twice the orthographic size, and width is height times the aspect
            // ratio. For example, size 5 on a 1920x1080 screen gives height 10 and width about
            // 17.8. The smaller value, 10, is used on both axes, so the square platform fits the
            // view.
            scale                                       = new Vector3(scale.x, GetComponent<Camera>().orthographicSize * 2, scale.z);
            scale                                       = new Vector3(scale.y * Screen.width / Screen.height, scale.y, scale.z);
            float minScale                              = Mathf.Min(scale.x, scale.y);
            scale                                       = new Vector3(minScale, minScale, scale.z);

            go.transform.localScale                     = scale;
            go.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            // Tiles are built only after the platform has its final scale, because SetUnits sizes
            // and places them from the platform's transform and bounds.
            SetUnits                                    ();
        }           

        if (MyGameMessage != null)
        {
            MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
        }

        if (MyTarget != null)
        {
            // Only the renderer is turned off. The template stays in the scene for cloning, and
            // SetTargetsSpawn enables each clone's renderer.
            MyTarget.GetComponent<Renderer>().enabled = false;
        }

        if (MyPlayer != null)
        {
            MyPlayer.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
            MyPlayer.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
    }

    protected override void                             SetTapHold                  (Vector3 aTapPos)
    {
        // Step length works out to one world unit per second of holding, independent of frame
        // rate.
        float moveInterval                              = Time.deltaTime * 1.0f;
        Vector3 rayPos                                  = new Vector3(aTapPos.x, aTapPos.y, 0);
        Ray ray                                         = GetComponent<Camera>().ScreenPointToRay(rayPos);
        // All hits along the ray are examined, so objects in front of a tile do not stop it being
        // found.
        RaycastHit[] hits                               = Physics.RaycastAll(ray, Mathf.Infinity);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject.name.StartsWith(MyUnitSensor.name + "(Clone)") == true)
            {
                GameObject go                           = hit.collider.gameObject;
                if (go.transform.Find(MyTarget.name + "(Clone)") != null)
                {
                }

                if (MyPlayer != null)
                {
                    // Each matching hit applies one step. MoveTowards never passes the hit point,
                    // so the player settles on it.
                    MyPlayer.transform.position         = Vector3.MoveTowards(MyPlayer.transform.position, hit.point, moveInterval);
                }
            }
        }       
    }

    protected override void                             SetUpdate                   ()
    {
        base.SetUpdate                                  ();
    }

    protected virtual void                              SetUnits                    ()
    {
        if (MyUnitSensor != null)
        {
            MyGrid                                      = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];
            GameObject go                               = MyUnitSensor;
            for (int h = 0; h < MAX_SIDEUNITS; h++)
            {
                for (int v = 0; v < MAX_SIDEUNITS; v++)
                {
                    GameObject li                       = Instantiate(go, go.transform.position, Quaternion.identity);
                    // SetParent keeps the template's world position. The localScale of 1/11 is
                    // then relative to the platform, so each tile gets one eleventh of the
                    // platform's scale on x and y.
                    li.transform.SetParent(MyPlatform.transform);
                   
                    Vector3 pos                         = Vector3.one;                   
                    pos                                 = new Vector3(pos.x / MAX_SIDEUNITS, pos.y / MAX_SIDEUNITS, pos.z);
                    li.transform.localScale             = pos;
                    pos                                 = li.transform.position;                  
                    // Tiles sit at platform z - 1, the same plane the player subclass pins itself
                    // to.
                    pos                                 = new Vector3(pos.x, pos.y, MyPlatform.transform.position.z - 1);
                    // Offset from the template position by h and v whole tiles, plus half a tile
                    // to reach the tile centre, minus half the platform size. On a 10-unit
                    // platform a tile is about 0.909 wide, so h = 0 lands at -4.545 and h = 10 at
                    // +4.545, spanning the platform when the template sits at its centre.
                    pos                                 = new Vector3(pos.x + h * li.GetComponent<Renderer>().bounds.size.x, pos.y + v * li.GetComponent<Renderer>().bounds.size.y, pos.z);
                    pos                                 = new Vector3(pos.x + 0.5f * li.GetComponent<Renderer>().bounds.size.x, pos.y + 0.5f * li.GetComponent<Renderer>().bounds.size.y, pos.z);
                    pos                                 = new Vector3(pos.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, pos.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, pos.z);
                    li.transform.position               = pos;
                    li.transform.Find(GetModuleName() + " Unit Card").gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.blue);
                    MyGrid[h, v]                        = li;
                }
            }

            // FloorToInt(11 - 5.5) is 5, so i runs from 0 to 4 and labels reach at most 5.
            for (int i = 0; i < Mathf.FloorToInt(MAX_SIDEUNITS - 5.5f); i++)
            {
                for (int h = 0; h < MAX_SIDEUNITS; h++)
                {
                    for (int v = 0; v < MAX_SIDEUNITS; v++)
                    {
                        // Only tiles still reading "#" are processed. Once a tile holds a number,
                        // it no longer matches and is left alone in later passes.
                        if (!MyGrid[Mathf.Clamp(h, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(v, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals("#"))
                        {
                            continue;
                        }

                        Color color                     = Color.black;
                        // Black is applied first, so any "#" tile that no pass reaches keeps black
                        // text.
                        MyGrid[h, v].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<Renderer>().materials[0].color = color;

                        // A tile gets label i + 1 when any side neighbour reads i, which makes
                        // labels the step distance from the "0" tiles. Clamping makes an edge tile
                        // compare against itself; its text is "#", so the edge adds no neighbour.
                        // Tiles relabelled in this pass read i + 1, so they cannot spread further
                        // within the same pass.
                        if (MyGrid[Mathf.Clamp(h - 1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(v, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + i) ||
                            MyGrid[Mathf.Clamp(h + 1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(v, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + i) ||
                            MyGrid[Mathf.Clamp(h, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(v - 1, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + i) ||
                            MyGrid[Mathf.Clamp(h, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(v + 1, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + i) == true)
                        {                       
                            MyGrid[h, v].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + (i + 1);
                            // Grey level is 1 - i / 5.5. Label 1 (i = 0) is white, and label 5 (i
                            // = 4) is about 0.27, so text darkens with distance.
                            color = new Color(1.0f - i / (MAX_SIDEUNITS - 5.5f), 1.0f - i / (MAX_SIDEUNITS - 5.5f), 1.0f - i / (MAX_SIDEUNITS - 5.5f));
                            MyGrid[h, v].transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<Renderer>().materials[0].color = color;
                        }
                    }
                }
            }

            SetTargetsSpawn                             ();
        }
    }

    protected override JSONClass                        GetLangList                 ()
    {
        JSONClass languageList                          = base.GetLangList();
        //  Get each language object's name and build a lanugage dictionary list for all languages.
        foreach (KeyValuePair<string, JSONNode> pair in languageList)
        {
            string lang                                 = pair.Key;
            // Every language receives all six keys, set empty, so lookups in GetGameStatus find a
            // value for any language; only English gets text.
            languageList[string.Empty + lang][LANGKEY_INSTRUCTIONS]   = new JSONData(string.Empty);
            languageList[string.Empty + lang][LANGKEY_TIMER]          = new JSONData(string.Empty);
            languageList[string.Empty + lang][LANGKEY_SCORE]          = new JSONData(string.Empty);
            languageList[string.Empty + lang][LANGKEY_ENDINGNOTICE]   = new JSONData(string.Empty);

            languageList[string.Empty + lang][LANGKEY_POSITION]       = new JSONData(string.Empty);
            languageList[string.Empty + lang][LANGKEY_AREATAKEN]      = new JSONData(string.Empty);

            if (lang.Equals(PROPERTYKEY_ENGLISH) == true)
            {
                // The instructions begin with the language's entry under the module name, followed
                // by two fixed lines.
                languageList[string.Empty + lang][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", string.Empty + languageList[string.Empty + lang][string.Empty + GetModuleName()].Value, "Tap To Play.", "Goal: Seize\r\nIslands.");
                languageList[string.Empty + lang][LANGKEY_TIMER].Value      = "Timer";
                languageList[string.Empty + lang][LANGKEY_SCORE].Value      = "Score";
                languageList[string.Empty + lang][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";

                languageList[string.Empty + lang][LANGKEY_POSITION].Value = "Position";
                languageList[string.Empty + lang][LANGKEY_AREATAKEN].Value = "Area Taken";
            }
        }       
        return languageList;
    }

    protected virtual void                              SetTargetsSpawn             ()
    {
        GameObject go                                   = MyTarget;
        Vector3 unitPos;
        Vector2 picked;
        GameObject li;
        Color color;
        // The random seed is the hash of the text before the first space of the current local
        // date-time string. The layout therefore repeats for runs that produce the same seed, and
        // the string's format follows the current culture.
        string dateTime                                 = string.Empty + DateTime.Now;
        string[] delimiters                             = { " " };
        string[] wordArray                              = dateTime.Split(delimiters, StringSplitOptions.None);
        if (wordArray.Length < 1)
        {
            return;
        }

        System.Random numRand                           = new System.Random(wordArray[0].GetHashCode());         
        // Places 11 targets. The do-while redraws a tile until it has no target child yet, so all
        // targets land on different tiles; with 121 tiles a free one always exists.
        for (int i = 0; i < MAX_SIDEUNITS; i++)
        {
            do
            {
                picked                                  = new Vector2(numRand.Next(0, MAX_SIDEUNITS), numRand.Next(0, MAX_SIDEUNITS));
            }
            while (MyGrid[(int)picked.x, (int)picked.y].transform.Find(go.name + "(Clone)") != null);

            li                                          = Instantiate(go, go.transform.position, go.transform.rotation);
            // The target becomes a child of its tile. IsWon, GetGameStatus and the player's
            // trigger find it there by its clone name.
            li.transform.SetParent(MyGrid[(int)picked.x, (int)picked.y].transform);

            unitPos                                     = MyGrid[Mathf.FloorToInt(picked.x), Mathf.FloorToInt(picked.y)].transform.position;
            // Shifted 0.1 lower on z than its tile, the same direction the tiles are offset from
            // the platform.
            unitPos                                     = new Vector3(unitPos.x, unitPos.y, unitPos.z - 0.1f);
            li.transform.position                       = unitPos;

            color                                       = Color.green;
            li.GetComponent<Renderer>().material.SetColor("_Color", color);
            li.GetComponent<Renderer>().enabled         = true;
            // Clears the tick so each new target starts untaken.
            SetTerritoryTaken                           (li, false);
        }           
    }

    /// <summary>
    /// Accepts any child of a tile, since a target and a Unit Card both have the tile as parent.
    /// Clearing the text first means false leaves it empty and true leaves exactly one tick.
    /// </summary>
    public virtual void                                 SetTerritoryTaken           (GameObject aGo, bool aTaken)
    {
        if (aGo.transform.parent.Find(GetModuleName() + " Unit Card") == null)
        {
            return;
        }

        GameObject cardGo                               = aGo.transform.parent.Find(GetModuleName() + " Unit Card").gameObject;
        cardGo.transform.Find(GetModuleName() + " Unit Card Taken").gameObject.GetComponent<TextMesh>().text = string.Empty;
        if (aTaken == true)
        {
            cardGo.transform.Find(GetModuleName() + " Unit Card Taken").gameObject.GetComponent<TextMesh>().text = "✓";
        }
    }

    /// <summary>
    /// Any non-blank tick text counts as taken, and the result is false when the parent has no Unit
    /// Card. GetGameStatus passes the Unit Card itself, which works because its parent is the tile.
    /// </summary>
    public virtual bool                                 GetTerritoryTaken           (GameObject aGo)
    {
        bool taken                                      = false;
        
        if (aGo.transform.parent.Find(GetModuleName() + " Unit Card") == null)
        {
            return taken;
        }

        GameObject cardGo                               = aGo.transform.parent.Find(GetModuleName() + " Unit Card").gameObject;
        if (!cardGo.transform.Find(GetModuleName() + " Unit Card Taken").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty))
        {
            taken                                       = true;
        }

        return taken;
    }

    protected override string                           GetGameStatus               ()
    {      
        string status                                   = String.Empty;

        Vector2 pos                                     = new Vector2();

        for (int i = 0; i < MAX_SIDEUNITS; i++)
        {
            for (int j = 0; j < MAX_SIDEUNITS; j++)
            {
                // Renderer bounds are world-space boxes, so the player's world position is tested
                // against each tile directly.
                Bounds bounds                           = MyGrid[i, j].GetComponent<Renderer>().bounds;
                if (bounds.Contains(MyPlayer.transform.position) == true)
                {
                    pos                                 = new Vector2(i, j);
                    if (MyGrid[i, j].transform.Find(GetModuleName() + " Target(Clone)") != null)
                    {
                        if (GetTerritoryTaken(MyGrid[i, j].transform.Find(GetModuleName() + " Target(Clone)").gameObject) == true)
                        {
                            // pos is the tile the player stands on. The break leaves only the
                            // inner loop; if no tile holds the player, pos stays (0,0).
                            break;
                        }
                    }
                }
            }
        }       

        status                                          = string.Empty;
        // Position comes from the static MyIslands_Player.MyGridPos, set by the player's trigger,
        // not from pos computed above.
        status                                          = status + string.Empty + string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_POSITION].Value.ToUpper(), MyIslands_Player.MyGridPos);
        // Area Taken reports the tile at pos as the bool's text form, checked through that tile's
        // card.
        status                                          = status + string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_AREATAKEN].Value.ToUpper(), GetTerritoryTaken(MyGrid[Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y)].transform.Find(GetModuleName() + " Unit Card").gameObject)) + string.Empty;          
        return status;
    }

    protected override IEnumerator                      SetPlayingTimerStart        ()
    {
        // Replaces the base timer coroutine with one that yields once and ends.
        yield return                                    null;
    }

    public virtual Vector2                              GetUnitSensorCoord           (GameObject aGo)
    {
        Vector2 coord                                   = new Vector2();
        // Returns (0, 0) when there is no grid or aGo is not a tile, the same value as the corner
        // tile.
        if (MyGrid == null)
        {
            return coord;
        }

        for (int h = 0; h < MAX_SIDEUNITS; h++)
        {
            for (int v = 0; v < MAX_SIDEUNITS; v++)
            {
                // Matches by object identity across the tiles. The break leaves only the inner
                // loop, but since tiles are distinct objects, no later tile matches again.
                if (MyGrid[h, v].Equals(aGo) == true)
                {
                    coord                               = new Vector2(h, v);
                    break;
                }
            }
        }
                
        return coord;
    }

    public virtual bool                                 IsWon                       ()
    {
        bool won                                        = false;

        int takenCount                                  = 0;

        for (int i = 0; i < MAX_SIDEUNITS; i++)
        {
            for (int j = 0; j < MAX_SIDEUNITS; j++)
            {
                if (MyGrid[i, j].transform.Find(GetModuleName() + " Target(Clone)") != null)
                {
                    if (GetTerritoryTaken(MyGrid[i, j].transform.Find(GetModuleName() + " Target(Clone)").gameObject) == true)
                    {
                        takenCount                      += 1;
                    }
                }
            }
        }

        // SetTargetsSpawn places exactly MAX_SIDEUNITS targets, so the count reaches 11 only when
        // every target is taken.
        if (takenCount >= MAX_SIDEUNITS)
        {
            won                                         = true;
        }

        return won;
    }

    public virtual void                                 SetFinish                   ()
    {
        MyGameState                                     = GAMESTATE_ENDED;
    }

    //CUSTOMISE METHODS
}
