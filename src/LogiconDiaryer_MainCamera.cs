/*
 * Records sequences of taps on a three by three grid of numbered cards as diary entries.
 * SetItemsCustomise prepares the card template's font, sizes the platform, builds the grid through
 * SetUnits, and clears stored data. In SetTapDown, a tap either adds a timestamped item to the
 * pending list or, on the card numbered 5, moves that list into the entry array. Both paths
 * rebuild the grid and flip its cards. GetGameStatus shows the timer and the entries flattened by
 * GetSimplifiedEntries.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class LogiconDiaryer_MainCamera : GameTemplate_MainCamera {
    
    /// <summary>
    /// Cards per side, so the grid holds 3 times 3 = 9 cards numbered 1 to 9.
    /// </summary>
    protected const int MAX_SIDEUNITS = 3;
    
    protected const string LANGKEY_ENTRY = "langkey_entry";
    protected const string FIELDKEY_LASTINSERT = "fieldkey_lastinsert";
    protected const string FIELDKEY_PAGE = "fieldkey_page";
    protected const string FIELDKEY_ITEM = "fieldkey_item";
    /// <summary>
    /// Card text that closes an entry; under SetUnits' numbering it is the centre card.
    /// </summary>
    protected const string RESERVEDKEY_ENTER = "5";
    
    /// <summary>
    /// Template for each card; grid cards are recognised by its name plus "(Clone)".
    /// </summary>
    protected GameObject MyUnitSensor { get; set; }
    protected GameObject MyPlatform { get; set; }
    /// <summary>
    /// Current cards indexed by column then row, replaced each time SetUnits runs.
    /// </summary>
    protected GameObject[,] MyGrid { get; set; }
    /// <summary>
    /// Closed entries, each an array of items.
    /// </summary>
    protected JSONArray MyArray { get; set; }
    /// <summary>
    /// Items tapped since the last close.
    /// </summary>
    protected JSONArray MyList { get; set; }
    /// <summary>
    /// Count of items in the pending list, also stored in each item as its position.
    /// </summary>
    protected int MyCurrentPage { get; set; }
    
    void Start() { SetStart(); }
    
    void Update() { SetUpdate(); }
    
    protected override string GetModuleName() {
        return GAMEITEM_LOGICONDIARYER;
    }
    
    protected override void SetGameObjects() {
        base.SetGameObjects();
        if(this.MyUnitSensor == null) {
            this.MyUnitSensor = GameObject.Find(GetModuleName() + " Unit Sensor");
        }
        if(this.MyPlatform == null) {
            this.MyPlatform = GameObject.Find(GetModuleName() + " Platform");
        }
    }
    protected override void SetItemsCustomise() {
        // Clears clones from a previous setup before the template is prepared and a new grid is
        // built.
        DestroyByPrefix(this.MyUnitSensor.name + "(Clone)");
        if(this.MyUnitSensor != null) {
            var aGameObject = this.MyUnitSensor.transform.Find(GetModuleName() + " Unit Card").gameObject;
            aGameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            aGameObject = this.MyUnitSensor.transform.Find(GetModuleName() + " Unit Card/New Text").gameObject;
            if(aGameObject.GetComponent<Renderer>().materials.Length > 0) {
                // Gives the card text the built-in Arial font and sets the font's atlas as the
                // main texture. This is applied to the first material when one exists, and to the
                // shared material either way.
                var aFont = (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
                aGameObject.GetComponent<TextMesh>().font = aFont;
                aGameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", aFont.material.mainTexture);
            }
            {
                var aFont = (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
                aGameObject.GetComponent<TextMesh>().font = aFont;
                aGameObject.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", aFont.material.mainTexture);
            }
        }
        if(this.MyPlatform != null) {
            var aGameObject = this.MyPlatform;
            
            // Fits the platform to a square: twice the orthographic size against that height times
            // the aspect ratio, whichever is smaller.
            var aScale = Vector3.one;
            aScale = new Vector3(aScale.x, this.gameObject.GetComponent<Camera>().orthographicSize * 2, aScale.z);
            aScale = new Vector3(aScale.y * Screen.width / Screen.height, aScale.y, aScale.z);
            var aMinScale = Mathf.Min(aScale.x, aScale.y);
            aScale = new Vector3(aMinScale, aMinScale, aScale.z);
            
            aGameObject.transform.localScale = aScale;
            aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            
            // The grid is built after scaling because SetUnits places cards from the platform's
            // scaled bounds.
            SetUnits();
        }             
        if(this.MyGameMessage != null) {
            this.MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
        }
        // Begins with no entries, no pending items and page 0.
        this.MyArray = JSON.Parse("[]") as JSONArray;
        this.MyList = JSON.Parse("[]") as JSONArray;
        this.MyCurrentPage = 0;
    }

    /// <summary>
    /// The first tap starts play and flips the cards, then still goes on to raycasting, so a card
    /// under it is recorded in the same call.
    /// </summary>
    protected override void SetTapDown(Vector3 aTapPos) {
        if(this.MyGameState.Equals(GAMESTATE_READY)) {
            this.MyGameState = GAMESTATE_PLAYING;
            SetUnitsFlip();
        }
        if(this.MyGameState.Equals(GAMESTATE_ENDED)) {
            return;
        }
        var aPosition = new Vector3(aTapPos.x, aTapPos.y, 0);
        var aRay = this.gameObject.GetComponent<Camera>().ScreenPointToRay(aPosition);
        var aHitArray = Physics.RaycastAll(aRay, Mathf.Infinity);
        
        foreach(RaycastHit aHit in aHitArray) {
            // Only grid clones react, never the template.
            if(aHit.collider.gameObject.name.StartsWith(this.MyUnitSensor.name + "(Clone)")) {
                var aGameObject = aHit.collider.gameObject.transform.Find(GetModuleName() + " Unit Card").gameObject;
                // Hits count only while playing, and the return after the first card makes one tap
                // record one card even if the ray crosses several.
                if(this.MyGameState.Equals(GAMESTATE_PLAYING)) {
                    if(aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text.Trim().Equals(RESERVEDKEY_ENTER)) {
                        // A page greater than zero means at least one item was added since the
                        // last close: pressing 5 then stores the pending items as one entry, while
                        // pressing 5 with nothing pending stores nothing.
                        if(this.MyCurrentPage > 0) {
                            // Assigning at Count appends the pending list as a new entry, and a
                            // fresh list follows so later taps do not change the stored one.
                            this.MyArray[this.MyArray.Count] = this.MyList;
                            this.MyList = JSON.Parse("[]") as JSONArray;
                        }
                        // A rebuilt grid comes out at the template's angle, so the flip restores
                        // the flipped state set on the first tap.
                        SetUnits();
                        SetUnitsFlip();
                        this.MyCurrentPage = 0;
                    }
                    else {
                        var aObject = JSON.Parse("{}") as JSONClass;
                        // An item holds the UTC time as text, its position in the pending list and
                        // the card's number. Tapping 3 then 7 gives page 0 with item 3, then page
                        // 1 with item 7.
                        aObject[FIELDKEY_LASTINSERT] = new JSONData(ASCII_NONE);
                        aObject[FIELDKEY_LASTINSERT].Value = ASCII_NONE + System.DateTime.UtcNow;
                        aObject[FIELDKEY_PAGE] = new JSONData(ASCII_NONE);
                        aObject[FIELDKEY_PAGE].Value = ASCII_NONE + this.MyCurrentPage;
                        aObject[FIELDKEY_ITEM] = new JSONData(ASCII_NONE);
                        aObject[FIELDKEY_ITEM].Value = ASCII_NONE + aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text.Trim();
                        this.MyList[this.MyList.Count] = aObject;
                        SetUnits();
                        SetUnitsFlip();
                        this.MyCurrentPage++;
                    }
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Replaces the grid with nine fresh clones under the platform. Destroy takes effect at frame
    /// end, and the children are walked before the new clones join, so only old cards are removed.
    /// </summary>
    protected virtual void SetUnits() {
        if(this.MyUnitSensor != null) {
            foreach(Transform aTransform in this.MyPlatform.transform) {
                Destroy(aTransform.gameObject);
            }
            this.MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];
            {
                var aGameObject = this.MyUnitSensor;
                for(int aIndexA = 0; aIndexA < MAX_SIDEUNITS; aIndexA++) {
                    for(int aIndexB = 0; aIndexB < MAX_SIDEUNITS; aIndexB++) {
                        var aObject = Instantiate(aGameObject, aGameObject.transform.position, Quaternion.identity);
                        aObject.transform.SetParent(this.MyPlatform.transform);
                        
                        var aScale = Vector3.one;
                        // One third of the platform in x and y, set before bounds are read so the
                        // offsets use the card's final size.
                        aScale = new Vector3(aScale.x / MAX_SIDEUNITS, aScale.y / MAX_SIDEUNITS, aScale.z);
                        aObject.transform.localScale = aScale;
                        
                        var aPosition = aObject.transform.position;
                        // One unit off the platform on z.
                        aPosition = new Vector3(aPosition.x, aPosition.y, this.MyPlatform.transform.position.z - 1);
                        // Steps by index times card size, adds half a card to centre it, then
                        // subtracts half the platform so column and row 0 start at its lower-left
                        // edge. With 3-wide cards on a 9-wide platform, the columns land at -3, 0
                        // and 3 from the template's x.
                        aPosition = new Vector3(aPosition.x + aIndexA * aObject.GetComponent<Renderer>().bounds.size.x, aPosition.y + aIndexB * aObject.GetComponent<Renderer>().bounds.size.y, aPosition.z);
                        aPosition = new Vector3(aPosition.x + 0.5f * aObject.GetComponent<Renderer>().bounds.size.x, aPosition.y + 0.5f * aObject.GetComponent<Renderer>().bounds.size.y, aPosition.z);
                        aPosition = new Vector3(aPosition.x + this.MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, aPosition.y + this.MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, aPosition.z);
                        aObject.transform.position = aPosition;
                        
                        // Number is column times 3 plus row plus 1: column 1, row 1 gives 5, and
                        // column 2, row 0 gives 7.
                        aObject.transform.Find(GetModuleName() + " Unit Card/New Text").gameObject.GetComponent<TextMesh>().text = ASCII_NONE + ((aIndexA * MAX_SIDEUNITS) + aIndexB + 1);
                        
                        this.MyGrid[aIndexA, aIndexB] = aObject;
                    }
                }
            }
        }
    }

    protected override JSONClass GetLangList() {
        var aList = base.GetLangList();
        var aEnumerator = aList.GetEnumerator();
        while(aEnumerator.MoveNext()) {
            var aKey = ((KeyValuePair<string, JSONNode>) aEnumerator.Current).Key;
            // Same reset as the other language fields, plus the Entry label; only English gets
            // text.
            aList[ASCII_NONE + aKey][LANGKEY_INSTRUCTIONS] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_TIMER] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_SCORE] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_ENDINGNOTICE] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_ENTRY] = new JSONData(ASCII_NONE);
            if(aKey.Equals(PROPERTYKEY_ENGLISH)) {
                aList[ASCII_NONE + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\nGoal: Tap '{2}' to enter.", ASCII_NONE + aList[ASCII_NONE + aKey][ASCII_NONE + GetModuleName()].Value, "Tap To Play.", RESERVEDKEY_ENTER);
                aList[ASCII_NONE + aKey][LANGKEY_TIMER].Value = "Timer";
                aList[ASCII_NONE + aKey][LANGKEY_SCORE].Value = "Score";
                aList[ASCII_NONE + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
                aList[ASCII_NONE + aKey][LANGKEY_ENTRY].Value = "Entry";
            }
        }
        return aList;
    }
    
    protected override string GetGameStatus() {
        var aString = string.Empty;
        // The language list is rebuilt on each of the two reads, and the timer is floored to whole
        // seconds.
        aString += ASCII_NONE + string.Format("{0} : {1}\r\n", GetLangList()[ASCII_NONE + this.MyLang][LANGKEY_TIMER].Value.ToUpper(), Mathf.FloorToInt(this.MyPlayingTimer)) +
        string.Format("{0} :\r\n{1}\r\n", GetLangList()[ASCII_NONE + this.MyLang][LANGKEY_ENTRY].Value.ToUpper(), ASCII_NONE + GetSimplifiedEntries(this.MyArray)) +
        ASCII_NONE;
        return aString;
    }
    
    /// <summary>
    /// Adds 180 degrees to each card's x angle, turning it half a turn about x; it walks all of
    /// MyGrid, so SetUnits must have filled it first.
    /// </summary>
    protected void SetUnitsFlip() {
        for(int aIndexA = 0; aIndexA < MAX_SIDEUNITS; aIndexA++) {
            for(int aIndexB = 0; aIndexB < MAX_SIDEUNITS; aIndexB++) {
                var aGameObject = this.MyGrid[aIndexA, aIndexB].transform.Find(GetModuleName() + " Unit Card").gameObject;
                var aEulerAngles = aGameObject.transform.eulerAngles;
                aEulerAngles = new Vector3((aEulerAngles.x + 180.0f) % 360.0f, aEulerAngles.y, aEulerAngles.z);
                aGameObject.transform.eulerAngles = aEulerAngles;
            }
        }
    }
    /// <summary>
    /// One line per entry: each item contributes its values other than the timestamp, each preceded
    /// by a space, then a comma. An empty array gives an empty string.
    /// </summary>
    protected string GetSimplifiedEntries(JSONArray aArray) {
        var aString = string.Empty;
        for(int aIndexA = 0; aIndexA < aArray.Count; aIndexA++) {
            for(int aIndexB = 0; aIndexB < aArray[aIndexA].Count; aIndexB++) {
                var aEnumerator = (aArray[aIndexA][aIndexB] as JSONClass).GetEnumerator();
                while(aEnumerator.MoveNext()) {
                    var aKey = ((KeyValuePair<string, JSONNode>) aEnumerator.Current).Key;
                    // The timestamp is left out of the status text.
                    if(aKey.Equals(FIELDKEY_LASTINSERT)) {
                        continue;
                    }
                    var aValue = aArray[aIndexA][aIndexB][ASCII_NONE + aKey].Value;
                    aString += " " + aValue;
                }
                aString += ",";
            }
            aString += "\n";
        }
        return aString;
    }
}
