/*
 * Runs a tap game on a camera in which one target clone at a time spawns near a platform, spins,
 * and drifts toward the camera's depth while play lasts. Tapping destroys the target's child
 * pieces, and a target with no pieces left is removed and scores. SetGameObjects finds the
 * platform and target template by name, and SetItemsCustomise sizes and colours them. SetTapDown
 * starts play and removes hit pieces, and SetUpdate spawns, moves and scores targets. Start and
 * Update hand off to the inherited SetStart and SetUpdate, and the inherited game state decides
 * what each override does.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Inzombia_MainCamera : GameTemplate_MainCamera {
    /// <summary>
    /// Its position and renderer bounds set where targets spawn.
    /// </summary>
    protected GameObject MyPlatform { get; set; }
    /// <summary>
    /// Template that each round clones; its children are the pieces a tap can destroy.
    /// </summary>
    protected GameObject MyTarget { get; set; }
    
    void Start() { SetStart(); }

    void Update() { SetUpdate(); }
    
    protected override string GetModuleName() {
        return GAMEITEM_INZOMBIA;
    }
    
    /// <summary>
    /// Each lookup runs only while its reference is null, so a repeated call keeps objects already
    /// found.
    /// </summary>
    protected override void SetGameObjects() {
        base.SetGameObjects();
        if(this.MyPlatform == null) {
            this.MyPlatform = GameObject.Find(GetModuleName() + " Platform");
        }
        if(this.MyTarget == null) {
            this.MyTarget = GameObject.Find(GetModuleName() + " Target");
        }
    }
    /// <summary>
    /// Perspective projection, so a target looks larger as it approaches the camera.
    /// </summary>
    protected override void SetItems() {
        base.SetItems();
        if(this.gameObject != null) {
            this.gameObject.GetComponent<Camera>().orthographic = false;
        }
    }
    protected override void SetItemsCustomise() {
        if(this.MyPlatform != null) {
            var aGameObject = this.MyPlatform;
            
            // Fits the platform to a square in view: height is twice the orthographic size, width
            // is that height times the aspect ratio, and the smaller wins. With size 5 on a 1920
            // by 1080 screen, 10 against about 17.8 gives a scale of 10 by 10.
            var aScale = Vector3.one;
            aScale = new Vector3(aScale.x, this.gameObject.GetComponent<Camera>().orthographicSize * 2, aScale.z);
            aScale = new Vector3(aScale.y * Screen.width / Screen.height, aScale.y, aScale.z);
            var aMinScale = Mathf.Min(aScale.x, aScale.y);
            aScale = new Vector3(aMinScale, aMinScale, aScale.z);
            
            aGameObject.transform.localScale = aScale;
            aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            
            // Only the parent's z is zeroed; x and y stay.
            var aPosition = aGameObject.transform.parent.position;
            aPosition = new Vector3(aPosition.x, aPosition.y, aPosition.z * 0.0f);
            aGameObject.transform.parent.position = aPosition;
        }             
        if(this.MyGameMessage != null) {
            this.MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        }
        if(this.MyTarget != null) {
            var aGameObject = this.MyTarget;
            // Clones copy these shadow settings from the template.
            foreach(Transform aTransform in aGameObject.transform) {
                aTransform.gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }

    /// <summary>
    /// A tap on a ready game starts play and is still handled as a hit in the same call, while an
    /// ended game ignores taps.
    /// </summary>
    protected override void SetTapDown(Vector3 aTapPos) {
        if(this.MyGameState.Equals(GAMESTATE_READY)) {
            this.MyGameState = GAMESTATE_PLAYING;
        }
        if(this.MyGameState.Equals(GAMESTATE_ENDED)) {
            return;
        }
        var aPosition = new Vector3(aTapPos.x, aTapPos.y, 0);
        var aRay = this.gameObject.GetComponent<Camera>().ScreenPointToRay(aPosition);
        // RaycastAll returns every collider on the ray, so one tap can remove several stacked
        // pieces.
        var aHitArray = Physics.RaycastAll(aRay, Mathf.Infinity);
        
        foreach(RaycastHit aHit in aHitArray) {
            var aGameObject = aHit.collider.gameObject;
            // Only children of a spawned clone count, because the template's name lacks "(Clone)".
            // Destroy takes effect at frame end, so SetUpdate sees the lower child count on a
            // later frame.
            if(aGameObject.transform.parent.gameObject.name.StartsWith(GetModuleName() + " Target(Clone)")) {
                GameObject.Destroy(aGameObject);
            }
        }
    }
    protected override void SetUpdate() {
        base.SetUpdate();
        
        if(this.MyGameState.Equals(GAMESTATE_PLAYING)) {
            // Find returns a single match, so at most one target is active, and a new one spawns
            // whenever none exists.
            var aGameObject = GameObject.Find(GetModuleName() + " Target(Clone)");
            if(aGameObject == null) {
                var aPosition = this.MyPlatform.transform.position;
                // Each offset is half of a random value within plus or minus half the platform
                // size, so it stays within a quarter of it. A platform 10 wide spawns between 2.5
                // left and 2.5 right of its centre.
                aPosition = new Vector3(aPosition.x + 0.5f * Random.Range(this.MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, this.MyPlatform.GetComponent<Renderer>().bounds.size.x * 0.5f), aPosition.y + 0.5f * Random.Range(this.MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, this.MyPlatform.GetComponent<Renderer>().bounds.size.y * 0.5f), aPosition.z);
                aGameObject = Instantiate(this.MyTarget, aPosition, Quaternion.identity);
                var aColor = new Color(Random.value, Random.value, Random.value);
                // Exact green becomes white so a target never matches the green platform.
                if(aColor.Equals(Color.green)) {
                    aColor = Color.white;
                }
                foreach(Transform aTransform in aGameObject.transform) {
                    aTransform.gameObject.GetComponent<Renderer>().material.SetColor("_Color", aColor);
                }
            }
            // No children means every piece was tapped away, so the target is removed and scored.
            if(aGameObject.transform.childCount <= 0) {
                Destroy(aGameObject);
                SetScoreIncrement();
            }
            else {
                // Spins 10 degrees per frame about its own up axis, then moves toward the camera's
                // z at 2.5 units per second with x and y unchanged.
                aGameObject.transform.RotateAround(aGameObject.transform.position, aGameObject.transform.up, 10.0f);
                var aStep = Time.deltaTime * 2.5f;
                var aPosition = aGameObject.transform.position;
                aPosition = new Vector3(aPosition.x, aPosition.y, this.gameObject.transform.position.z);
                aGameObject.transform.position = Vector3.MoveTowards(aGameObject.transform.position, aPosition, aStep);
                // MoveTowards returns the goal exactly once it is within one step, so this exact
                // comparison detects arrival. A target that arrives is removed without score, and
                // another spawns on the next frame.
                if(aGameObject.transform.position.Equals(aPosition)) {
                    Destroy(aGameObject);
                }
            }
        }
        else {
            // Outside play, leftover clones are cleared.
            DestroyByPrefix(GetModuleName() + " Target(Clone)");
        }
    }
    
    /// <summary>
    /// Each cleared target adds 10.
    /// </summary>
    public void SetScoreIncrement() {
        this.MyPlayingScore += 10;
    }

    protected override JSONClass GetLangList() {
        // Every language entry gets its instructions, timer, score and ending notice rebuilt from
        // ASCII_NONE, and only English then receives text.
        var aList = base.GetLangList();
        var aEnumerator = aList.GetEnumerator();
        while(aEnumerator.MoveNext()) {
            var aKey = ((KeyValuePair<string, JSONNode>) aEnumerator.Current).Key;
            aList[ASCII_NONE + aKey][LANGKEY_INSTRUCTIONS] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_TIMER] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_SCORE] = new JSONData(ASCII_NONE);
            aList[ASCII_NONE + aKey][LANGKEY_ENDINGNOTICE] = new JSONData(ASCII_NONE);
            if(aKey.Equals(PROPERTYKEY_ENGLISH)) {
                // Joins the module's stored display name, "Tap To Play." and the goal line.
                aList[ASCII_NONE + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\nGoal: Tap on rotating\r\nshields to score.", ASCII_NONE + aList[ASCII_NONE + aKey][ASCII_NONE + GetModuleName()].Value, "Tap To Play.");
                aList[ASCII_NONE + aKey][LANGKEY_TIMER].Value = "Timer";
                aList[ASCII_NONE + aKey][LANGKEY_SCORE].Value = "Score";
                aList[ASCII_NONE + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
            }
        }
        return aList;
    }
}
