/*
 * Runs a timed tap-to-play round on top of the shared arcade camera base class, and serves as the
 * template other games override. On each update, SetUpdate finds the scene objects until they
 * exist and redraws the message text from MyGameState. The state moves from ready to playing on
 * the first tap. It moves to ended when the SetPlayingTimerStart coroutine, started from SetReset,
 * counts the timer down to zero. SetItems builds the black skybox, places the layers, creates the
 * back and reload buttons and places the message. Subclasses extend the template through
 * SetItemsCustomise, GetPlayingTimerTotalSeconds, GetInstructions and GetGameStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GameTemplate_MainCamera : MiniArcadeTwo_MainCamera {
    //set const keys here...
    protected const string GAMEMENU_KEYBACK = "back";
    protected const string GAMEMENU_KEYRELOAD = "reload";
    protected const string GAMESTATE_READY = "ready";
    protected const string GAMESTATE_PLAYING = "playing";
    protected const string GAMESTATE_ENDED = "ended";
    protected const string LANGKEY_INSTRUCTIONS = "instructions";
    protected const string LANGKEY_TIMER = "timer";
    protected const string LANGKEY_SCORE = "score";
    protected const string LANGKEY_ENDINGNOTICE = "endingnotice";

    //set vars here...
    protected GameObject MyLayerSystem { get; set; }
    protected GameObject MyGameMenu { get; set; }
    protected string MyGameState { get; set; }
    protected float MyPlayingTimer { get; set; }
    protected float MyPlayingScore { get; set; }
    protected GameObject MyLayerStage { get; set; }

    // Use this for initialization
    void Start() {
        // Unity calls Start once, and it only forwards to SetStart, so behaviour lives in the
        // overridable methods.
        SetStart();
    }

    // Update is called once per frame
    void Update() {
        SetUpdate();
    }

    /// <summary>
    /// Every scene object lookup below is built from this name plus a suffix such as " Layer
    /// System", so the scene's object names must match it.
    /// </summary>
    protected override string GetModuleName() {
        return GAMEITEM_GAMETEMPLATE;
    }

    protected override void SetStart() {
        SetReset();
    }

    /// <summary>
    /// SetUpdate calls this every frame, so each lookup repeats until its object is found and is
    /// then skipped.
    /// </summary>
    protected override void SetGameObjects() {
        base.SetGameObjects();

        //set gameObjects here...
        if (MyLayerSystem == null) {
            MyLayerSystem = GameObject.Find(GetModuleName() + " Layer System");
        }
        if (MyGameMenu == null) {
            MyGameMenu = GameObject.Find(GetModuleName() + " Game Menu");
        }
        if (MyLayerStage == null) {
            MyLayerStage = GameObject.Find(GetModuleName() + " Layer Stage");
        }
    }

    protected override void SetItems() {
        base.SetItems();

        //set items here...
        MyGameState = GAMESTATE_READY;
        // With the default of 10.0 seconds, FloorToInt gives a starting timer of 10. This is only
        // the value shown while ready; the coroutine resets it when play begins.
        MyPlayingTimer = Mathf.FloorToInt(GetPlayingTimerTotalSeconds());
        MyPlayingScore = 0;

        //set misc here...
        if (gameObject != null) {
            Skybox aSkybox = gameObject.GetComponent<Skybox>();


            Material aResourcesMat;

            Color[] aPixels;
            // Builds a 4x4 black texture. The loop below puts it on all six cube faces of the
            // plain skybox material, so the camera background renders black.
            Texture2D aNewTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
            aPixels = aNewTexture.GetPixels();
            for (int i = 0; i < aPixels.Length; ++i) {
                aPixels[i] = Color.black;
            }
            aNewTexture.SetPixels(aPixels);
            aNewTexture.Apply();

            aResourcesMat = Resources.Load("Materials/Material Skybox Plain", typeof(Material)) as Material;
            aSkybox.material = aResourcesMat;
            string[] aCubeMapFaces = { "Front", "Back", "Left", "Right", "Up", "Down" };
            foreach (string aSkyboxId in aCubeMapFaces) {
                aSkybox.material.SetTexture("_" + aSkyboxId + "Tex", aNewTexture);
            }
        }



        if (MyLayerSystem != null) {
            GameObject aLayerSystem = MyLayerSystem;
            Vector3 aLayerSystemPos = aLayerSystem.transform.position;
            // Moves the system layer 10 units beyond the camera on z, keeping its x and y. For
            // example, a camera at z -10 puts the layer at z 0.
            aLayerSystemPos = new Vector3(aLayerSystemPos.x, aLayerSystemPos.y, gameObject.transform.position.z + 10.0f);
            aLayerSystem.transform.position = aLayerSystemPos;
        }
        if (MyLayerStage != null) {
            GameObject aLayerStage = MyLayerStage;
            Vector3 aLayerStagePos = aLayerStage.transform.position;
            // The stage goes another 10 units past the system layer, so it draws behind it.
            // Continuing the example, it lands at z 10.
            aLayerStagePos = new Vector3(aLayerStagePos.x, aLayerStagePos.y, MyLayerSystem.transform.position.z + 10.0f);
            aLayerStage.transform.position = aLayerStagePos;
        }

        if (MyGameMenu != null) {
            foreach (string aKeyFor in new string[] { GAMEMENU_KEYBACK, GAMEMENU_KEYRELOAD }) {
                GameObject aPrefab;
                GameObject aPrefabClone;
                Vector2 aNewSize;
                Vector3 aNewPos;

                // The template button is switched on only long enough to clone it, so each clone
                // starts active while the template stays hidden.
                aPrefab = MyGameMenu.transform.Find("Canvas/Button").gameObject;
                aPrefab.SetActive(true);
                aPrefabClone = UnityEngine.Object.Instantiate(aPrefab);
                aPrefab.SetActive(false);
                aPrefabClone.transform.SetParent(aPrefab.transform.parent);
                aNewSize = aPrefabClone.GetComponent<RectTransform>().sizeDelta;
                // Squares the clone using its smaller side. For example, a sizeDelta of 160x30
                // becomes 30x30.
                aNewSize = new Vector2(Mathf.Min(aNewSize.x, aNewSize.y), Mathf.Min(aNewSize.x, aNewSize.y));
                aPrefabClone.GetComponent<RectTransform>().sizeDelta = aNewSize;
                aPrefabClone.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = string.Empty;

                if (aKeyFor.Equals(GAMEMENU_KEYBACK)) {
                    aPrefabClone.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "←";
                }
                if (aKeyFor.Equals(GAMEMENU_KEYRELOAD)) {
                    aPrefabClone.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "↻";
                }

                aNewPos = aPrefabClone.GetComponent<RectTransform>().position;
                // Shifts the clone by a full screen width and height, then pulls it back by half
                // its size. For example, a button centred at the origin on an 800x600 screen with
                // size 30 ends at (785, 585). The reload button drops one more size to (785, 555),
                // just below the back button.
                aNewPos = new Vector3(aNewPos.x + Screen.width * (1 / 1.0f), aNewPos.y + Screen.height * (1 / 1.0f), aNewPos.z);
                aNewPos = new Vector3(aNewPos.x + aNewSize.x * -0.5f, aNewPos.y + aNewSize.y * -0.5f, aNewPos.z);
                if (aKeyFor.Equals(GAMEMENU_KEYRELOAD)) { aNewPos = new Vector3(aNewPos.x, aNewPos.y + aNewSize.y * -1.0f, aNewPos.z); }

                aPrefabClone.GetComponent<RectTransform>().position = aNewPos;

                if (aKeyFor.Equals(GAMEMENU_KEYBACK)) {
                    aPrefabClone.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
                        // Back goes to the home menu scene, while reload reloads the current scene
                        // by its own name, which restarts the round.
                        SetSceneGo(GAMEITEM_HOMEMENU);
                    });
                }
                if (aKeyFor.Equals(GAMEMENU_KEYRELOAD)) {
                    aPrefabClone.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
                        Application.LoadLevel(Application.loadedLevelName);
                    });
                }
            }
        }
        if (MyGameMessage != null) {
            Vector3 aGameMessagePos = MyGameMessage.transform.position;
            // Converts to screen space, raises the point by one screen height, and converts back
            // to world space. The next two steps then lower it by orthographicSize and half the
            // text's height, which pins the message's top edge to the top of the view.
            aGameMessagePos = gameObject.GetComponent<Camera>().WorldToScreenPoint(aGameMessagePos);
            aGameMessagePos = new Vector3(aGameMessagePos.x, aGameMessagePos.y + Screen.height, aGameMessagePos.z);
            aGameMessagePos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(aGameMessagePos);
            aGameMessagePos = new Vector3(aGameMessagePos.x, aGameMessagePos.y + gameObject.GetComponent<Camera>().orthographicSize * -1, aGameMessagePos.z);//top left
            aGameMessagePos = new Vector3(aGameMessagePos.x, aGameMessagePos.y + MyGameMessage.GetComponent<Renderer>().bounds.size.y * -0.5f, aGameMessagePos.z);//top left
            MyGameMessage.transform.position = aGameMessagePos;
        }
        // Hook that runs after all default layout, so subclasses can adjust or add items.
        SetItemsCustomise();
    }

    /// <summary>
    /// Empty by default; override it to add game-specific items.
    /// </summary>
    protected virtual void SetItemsCustomise() {
    }

    protected virtual IEnumerator SetPlayingTimerStart() {
        // Polls once per frame until the first tap switches the state to playing.
        while (!MyGameState.Equals(GAMESTATE_PLAYING)) {
            yield return null;
        }

        // The timer is reset here, at the start of play, rather than only in SetItems.
        MyPlayingTimer = Mathf.FloorToInt(GetPlayingTimerTotalSeconds());
        // Each pass subtracts before waiting. With 10 seconds, the display reads 9 at once and
        // reaches 0 after nine waits, and the round ends one second later. Leaving the playing
        // state also stops the count.
        while (MyGameState.Equals(GAMESTATE_PLAYING) && MyPlayingTimer > 0) {
            MyPlayingTimer -= 1;
            yield return new WaitForSeconds(1.0f);
        }

        MyGameState = GAMESTATE_ENDED;
        yield return null;
    }

    protected virtual float GetPlayingTimerTotalSeconds() {
        return 10.0f;
    }

    protected override void SetReset() {
        base.SetReset();
        // Starts the countdown when the scene resets. The coroutine idles until play begins.
        StartCoroutine(SetPlayingTimerStart());
    }

    protected override void SetUpdate() {
        base.SetUpdate();
        SetGameObjects();

        if (MyGameMessage != null) {
            string aStr = string.Empty;
            // Only one branch can match, because exactly one state string is held at a time. Ready
            // shows the uppercased instructions, playing shows the timer and score, and ended
            // shows them plus the ending notice.
            if (MyGameState.Equals(GAMESTATE_READY)) {
                aStr += string.Empty +  GetInstructions().ToUpper() + "\r\n";
            }
            if (MyGameState.Equals(GAMESTATE_PLAYING)) {
                aStr += string.Empty + GetGameStatus() + string.Empty;
            }
            if (MyGameState.Equals(GAMESTATE_ENDED)) {
                aStr += string.Empty + GetGameStatus() + GetLangList()[string.Empty + MyLang][LANGKEY_ENDINGNOTICE].Value.ToUpper() + "\r\n";
            }
            MyGameMessage.GetComponent<TextMesh>().text = string.Empty + aStr;
        }

        if (MyPlayingScore != MyPlayingTimer) {
        }
    }

    /// <summary>
    /// Returns the instructions entry for the current language, which GetLangList fills in.
    /// </summary>
    protected virtual string GetInstructions() {
        string aStr = string.Empty;
        aStr += string.Empty + GetLangList()[string.Empty + MyLang][LANGKEY_INSTRUCTIONS].Value;
        return aStr;
    }

    protected override void SetTapDown(Vector3 aTapPos) {
        // The first tap only starts play. Later taps cast a ray from the camera through the tap
        // point and collect every collider it crosses.
        if (MyGameState.Equals(GAMESTATE_READY)) {
            MyGameState = GAMESTATE_PLAYING;
        }
        else {
            Vector3 aScreenPos = new Vector3(aTapPos.x, aTapPos.y, 0.0f);
            Ray aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aScreenPos);
            RaycastHit[] aHits = Physics.RaycastAll(aRay);

            foreach (RaycastHit aHit in aHits) {
                if (aHit.collider.gameObject.Equals(aHit.collider.gameObject)) {
                }
            }
        }
    }

    /// <summary>
    /// Adds four text entries (instructions, timer, score and ending notice) to every language in
    /// the base list, all empty by default. Only the English key gets text. Its instructions
    /// combine the language's entry for this module's name with "Tap To Play." on a second line.
    /// </summary>
    protected override JSONClass GetLangList() {
        JSONClass aJsonList = base.GetLangList();

        System.Collections.IEnumerator aEnumerator = aJsonList.GetEnumerator();
        while (aEnumerator.MoveNext()) {
            string aPropertyKeyLoop = ((KeyValuePair<string, JSONNode>)aEnumerator.Current).Key;
            aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_INSTRUCTIONS] = new JSONData(string.Empty);
            aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_TIMER] = new JSONData(string.Empty);
            aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_SCORE] = new JSONData(string.Empty);
            aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_ENDINGNOTICE] = new JSONData(string.Empty);
            if (aPropertyKeyLoop.Equals(PROPERTYKEY_ENGLISH)) {
                aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}", string.Empty + aJsonList[string.Empty + aPropertyKeyLoop][string.Empty + GetModuleName()].Value, "Tap To Play.");
                aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_TIMER].Value = "Timer";
                aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_SCORE].Value = "Score";
                aJsonList[string.Empty + aPropertyKeyLoop][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload To Continue.";
            }
        }
        return aJsonList;
    }

    /// <summary>
    /// Builds two uppercased lines in the form "TIMER : 9", with the timer and score both floored
    /// to whole numbers.
    /// </summary>
    protected virtual string GetGameStatus() {
        string aStr = string.Empty;
        aStr += string.Empty +
            string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_TIMER].Value.ToUpper(), Mathf.FloorToInt(MyPlayingTimer)) +
            string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_SCORE].Value.ToUpper(), Mathf.FloorToInt(MyPlayingScore)) +
            string.Empty;
        return aStr;
    }

    protected virtual bool IsTapDownIntercept(Vector3 aTapPos) {
        // True while the pointer is over any UI object, such as the back or reload button, so
        // those presses are not treated as game taps.
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
    }

    protected override System.Collections.IEnumerator SetTapStart() {
        // Runs for as long as the base start flag is set. While a tap is intercepted, it waits for
        // the next fixed update. Otherwise it forwards hold, down and up events for the left
        // button and polls again after 0.01 seconds.
        while (MyFlagStarted) {
            if (IsTapDownIntercept(Input.mousePosition)) {
                yield return new WaitForFixedUpdate();
            }
            else {
                if (Input.GetMouseButton(0)) {
                    SetTapHold(Input.mousePosition);
                }
                if (Input.GetMouseButtonDown(0)) {
                    SetTapDown(Input.mousePosition);
                }
                if (Input.GetMouseButtonUp(0)) {
                    SetTapUp(Input.mousePosition);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
