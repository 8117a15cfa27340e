/*
 * Builds the home menu: a scrollable list with one button per game from GetGameList, sorted by
 * key, leaving out a fixed set of names. Clicking a button loads the scene whose name is the
 * button name without the "gamename_" prefix. SetItems sets up the scroll view, scrollbar and
 * content panel, then calls SetButtons. SetButtons can run again, because it clears the old
 * buttons before creating new ones and sizes the content to the list. It also creates a square
 * quit button in the corner, wired to the home menu, but leaves it deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

using UnityEngine.UI;
using System;

public class HomeMenu_MainCamera : MiniArcadeTwo_MainCamera {
    /// <summary>
    /// Button names are this prefix, an underscore and the game key, and GetGameNameNoPrefix strips
    /// it off again to recover the scene name.
    /// </summary>
    public const string PREFIX_GAMENAME = "gamename";

    protected GameObject MyMenu { get; set; }

    // Use this for initialization
    void Start() {
        SetStart();
    }

    // Update is called once per frame
    void Update() {
        SetUpdate();
    }

    protected override string GetModuleName() {
        return GAMEITEM_HOMEMENU;
    }

    protected override void SetStart() {
        SetReset();
    }

    protected override void SetGameObjects() {
        base.SetGameObjects();

        //set gameObjects here...
        if (MyMenu == null) {
            // Repeated from every update until the menu object is found.
            MyMenu = GameObject.Find(GetModuleName() + " Menu");
        }
    }

    protected override void SetItems() {
        base.SetItems();

        //set items here...
        if (MyMenu != null) {
            // Turns Panel Scroll into a clamped ScrollRect. Its inner Canvas is the moving
            // content, and the sibling Scrollbar drives it vertically.
            GameObject aObjFor = MyMenu.transform.Find("Canvas/Panel/Panel Scroll").gameObject;
            aObjFor.AddComponent<ScrollRect>();
            aObjFor.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;
            aObjFor.GetComponent<ScrollRect>().content = MyMenu.transform.Find("Canvas/Panel/Panel Scroll/Canvas").gameObject.GetComponent<RectTransform>();
            aObjFor.GetComponent<ScrollRect>().verticalScrollbar = MyMenu.transform.Find("Canvas/Panel/Scrollbar").gameObject.GetComponent<Scrollbar>();
            Vector3 aV3;

            aV3 = aObjFor.GetComponent<RectTransform>().localScale;
            // The scale is built from Vector3.one, not the current scale, so it is always (0.5,
            // 0.5, 1) whatever the prefab held.
            aV3 = Vector3.one;
            aV3 = new Vector3(aV3.x * 0.5f, aV3.y * 0.5f, aV3.z);
            aObjFor.GetComponent<RectTransform>().localScale = aV3;
            // The Mask clips the content to the Panel Scroll rect, so buttons scrolled outside it
            // are hidden.
            aObjFor.AddComponent<Mask>();


            // Resets the content canvas to unit scale, world position zero, a bottom-left pivot
            // and zero anchored x and y, keeping z. SetButtons later changes the pivot and
            // position again.
            aObjFor = MyMenu.transform.Find("Canvas/Panel/Panel Scroll/Canvas").gameObject;
            aV3 = aObjFor.GetComponent<RectTransform>().localScale;
            aV3 = Vector3.one;
            aObjFor.GetComponent<RectTransform>().localScale = aV3;
            aV3 = aObjFor.GetComponent<RectTransform>().position;
            aV3 = Vector3.zero;
            aObjFor.GetComponent<RectTransform>().position = aV3;
            Vector2 aV2;
            aV2 = aObjFor.GetComponent<RectTransform>().pivot;
            aV2 = Vector2.zero;
            aObjFor.GetComponent<RectTransform>().pivot = aV2;

            aV3 = aObjFor.GetComponent<RectTransform>().anchoredPosition3D;
            aV3 = new Vector3(aV3.x * 0, aV3.y * 0, aV3.z);
            aObjFor.GetComponent<RectTransform>().anchoredPosition3D = aV3;

            //do scrollbar
            aObjFor = MyMenu.transform.Find("Canvas/Panel/Scrollbar").gameObject;
            // TopToBottom makes the top of the scrollbar the start, and true also flips the layout
            // to match. The bar is then moved right by half the screen width.
            aObjFor.GetComponent<Scrollbar>().SetDirection(Scrollbar.Direction.TopToBottom, true);
            aV3 = aObjFor.GetComponent<RectTransform>().position;
            aV3 = new Vector3(aV3.x + Screen.width * 0.5f, aV3.y, aV3.z);
            aObjFor.GetComponent<RectTransform>().position = aV3;

            SetButtons();
        }
    }

    //muliti purpose method:
    // - can be re-instantiate gameObjects since it auto removes existing gameObject(s)
    protected virtual void SetButtons() {
        SimpleJSON.JSONClass aJsonList;
        string aKeyPrefix = PREFIX_GAMENAME + "_";
        int aPropertySize = 0;

        // Parsing the ToString output gives a separate copy of the game list to count and sort.
        aJsonList = JSONNode.Parse(string.Empty + GetGameList().ToString()) as JSONClass;
        System.Collections.IEnumerator aEnumerator = aJsonList.GetEnumerator();
        while (aEnumerator.MoveNext()) {
            // Counts every key, excluded ones included, and this count sets the content height
            // below.
            aPropertySize += 1;
        }
        System.Collections.ArrayList aArray;
        System.Collections.ArrayList aArrayOri = new System.Collections.ArrayList();

        aEnumerator = aJsonList.GetEnumerator();
        while (aEnumerator.MoveNext()) {
            System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode> aEnumKeyValue = (System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode>)aEnumerator.Current;
            string aIdLoop = aEnumKeyValue.Key;
            aArrayOri.Add(aIdLoop);
        }
        // Sorting the keys gives the top-to-bottom order of the buttons.
        aArrayOri.Sort();


        GameObject aPanelMenu = MyMenu.transform.Find("Canvas/Panel/Panel Scroll/Canvas").gameObject;
        Vector2 aSizeDeltaFor = aPanelMenu.GetComponent<RectTransform>().pivot;
        // Centres the content pivot at (0.5, 0.5), so the height and position math below works
        // from the middle.
        aSizeDeltaFor = Vector2.one;
        aSizeDeltaFor *= 0.5f;
        aPanelMenu.GetComponent<RectTransform>().pivot = aSizeDeltaFor;

        aSizeDeltaFor = aPanelMenu.GetComponent<RectTransform>().sizeDelta;
        MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(true);
        float aNewWidthFor = aSizeDeltaFor.x;
        // The content height is the button height times the key count, divided by the parent's y
        // scale. For example, 40 x 12 / 0.5 = 960. aMaxChildCount is 1, so it leaves the result
        // unchanged.
        float aNewHeightFor = MyMenu.transform.Find("Canvas/Panel/Button").gameObject.GetComponent<RectTransform>().rect.height * aPropertySize;
        float aMaxChildCount = 1.0f;
        aSizeDeltaFor = new Vector2(aNewWidthFor, aNewHeightFor * (aMaxChildCount / aPanelMenu.transform.parent.localScale.y));
        MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(false);
        aPanelMenu.GetComponent<RectTransform>().sizeDelta = aSizeDeltaFor;

        //object to display center in panel:
        Vector3 aPosFor = aPanelMenu.GetComponent<RectTransform>().localPosition;
        aPosFor = Vector3.zero;
        // Sets the content's local y to minus half its height, so an example 960-high panel sits
        // at y -480.
        aPosFor = new Vector3(aPosFor.x, aPosFor.y + aPanelMenu.GetComponent<RectTransform>().sizeDelta.y * -0.5f, aPosFor.z);
        aPanelMenu.GetComponent<RectTransform>().localPosition = aPosFor;

        //#region auto remove existing gameObject...
        for (int i = aPanelMenu.transform.childCount - 1; i >= 0; i--) {
            DestroyImmediate(aPanelMenu.transform.GetChild(i).gameObject);
        }
        //#endregion

        aArray = new System.Collections.ArrayList();
        aArray.Add(GAMEITEM_MINIARCADETWO);
        aArray.Add(GAMEITEM_GAMETEMPLATE);
        aArray.Add(GAMEITEM_MYISLANDS);
        aArray.Add(GAMEITEM_SPINMOVE);
        aArray.Add(GAMEITEM_CUESPORT);
        aArray.Add(GAMEITEM_TRASHDASH);
        aArray.Add(GAMEITEM_CCTV);
        aArray.Add(GAMEITEM_ODDLESSEVENMORE);
        aArray.Add(GAMEITEM_FOURSEASONS);
        aArray.Add(GAMEITEM_LOGICONDIARYER);
        aArray.Add(GAMEITEM_FORCESANDTHUGS);
        aArray.Add(GAMEITEM_FIGHTERFINGERS);
        aArray.Add(GAMEITEM_HOMEMENU);

        //#region generate items...
        float aNewY = 0.0f;
        aJsonList = GetGameList();
        aEnumerator = aJsonList.GetEnumerator();
        while (aEnumerator.MoveNext()) {
            KeyValuePair<string, JSONNode> aEnumKeyValue = (KeyValuePair<string, JSONNode>)aEnumerator.Current;
            string aIdLoop = aEnumKeyValue.Key;
        }
        // Creates one button for each sorted key not in the exclusion list, stacked downward in
        // order.
        for (int i = 0; i < aArrayOri.Count; i++) {
            string aIdLoop = aArrayOri[i] as string;
            string aName = aIdLoop;

            //get prefabs for buttons:
            if (aArray.Contains(aIdLoop)) {
                continue;
            }
            MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(true);
            // The template is switched on only for cloning, so the clone starts active and the
            // template stays hidden.
            GameObject aObjGoFor = GameObject.Instantiate(MyMenu.transform.Find("Canvas/Panel/Button").gameObject, aPanelMenu.transform.position, aPanelMenu.transform.rotation);
            MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(false);
            aObjGoFor.transform.SetParent(aPanelMenu.transform);
            aObjGoFor.name = aKeyPrefix + aIdLoop;

            //do text here...
            aObjGoFor.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = string.Empty + GetLangList()[string.Empty + MyLang][string.Empty + aName].Value.ToUpper();

            
            //object to display center in panel:
            aPosFor = aObjGoFor.GetComponent<RectTransform>().anchoredPosition3D;
            // Places each button's centre half a button below the content's top edge, then lower
            // by the stacked offset. With a 960 content height and 40-high buttons at scale 1, the
            // first lands at y 460 and the second at 420.
            aPosFor = new Vector3(aPosFor.x * 0, aPosFor.y + aPanelMenu.GetComponent<RectTransform>().sizeDelta.y * 0.5f, aPosFor.z);
            aPosFor = new Vector3(aPosFor.x * 0, aPosFor.y + aObjGoFor.GetComponent<RectTransform>().rect.height * -0.5f * aObjGoFor.transform.localScale.y, aPosFor.z);
            aPosFor = new Vector3(aPosFor.x * 0, aPosFor.y + aNewY, aPosFor.z);
            aObjGoFor.GetComponent<RectTransform>().anchoredPosition3D = aPosFor;

            // Moves the offset down by one scaled button height for the next entry.
            aNewY -= aObjGoFor.GetComponent<RectTransform>().rect.height * aObjGoFor.transform.localScale.y;
        }
        //#endregion


        //set listeners...
        for (int i = 0; i < aPanelMenu.transform.childCount; i++) {
            GameObject aObjGoFor = aPanelMenu.transform.GetChild(i).gameObject;
            // A fresh local is declared in each iteration, so every closure captures its own
            // button, not a shared loop value.
            GameObject aObjGoLoop = aObjGoFor;

            aObjGoFor.GetComponent<Button>().onClick.AddListener(() => {
                SetButtonListener(aObjGoLoop);
            });
        }

        #region quit button...
        // Builds the quit button under Panel, outside the scroll content, so it does not scroll
        // with the list.
        aPanelMenu = MyMenu.transform.Find("Canvas/Panel").gameObject;
        MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(true);
        GameObject aObjGoBtnQuit = GameObject.Instantiate(MyMenu.transform.Find("Canvas/Panel/Button").gameObject, aPanelMenu.transform.position, aPanelMenu.transform.rotation);
        MyMenu.transform.Find("Canvas/Panel/Button").gameObject.SetActive(false);
        aObjGoBtnQuit.transform.SetParent(aPanelMenu.transform);
        aObjGoBtnQuit.transform.Find("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "X";

        aSizeDeltaFor = aObjGoBtnQuit.GetComponent<RectTransform>().sizeDelta;
        // Squares the button using its smaller side, as the game screens do for their corner
        // buttons.
        aSizeDeltaFor = new Vector2(Mathf.Min(aSizeDeltaFor.x, aSizeDeltaFor.y), Mathf.Min(aSizeDeltaFor.x, aSizeDeltaFor.y));
        aObjGoBtnQuit.GetComponent<RectTransform>().sizeDelta = aSizeDeltaFor;

        aObjGoBtnQuit.GetComponent<Button>().onClick.AddListener(() => {

            SetSceneGo(GAMEITEM_HOMEMENU);
        });

        aPosFor = aObjGoBtnQuit.GetComponent<RectTransform>().position;
        // Moves the button by half the screen size, then pulls it back by half its rect, which
        // pins it inside the top-right corner when it starts at the panel centre.
        aPosFor = new Vector3(aPosFor.x + Screen.width * 0.5f, aPosFor.y + Screen.height * 0.5f, aPosFor.z);
        aPosFor = new Vector3(aPosFor.x + aObjGoBtnQuit.GetComponent<RectTransform>().rect.width * -0.5f, aPosFor.y + aObjGoBtnQuit.GetComponent<RectTransform>().rect.height * -0.5f, aPosFor.z);
        aObjGoBtnQuit.GetComponent<RectTransform>().position = aPosFor;

        // The button is fully wired and placed, then deactivated, so it does not appear in the
        // menu.
        aObjGoBtnQuit.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Each game button's click handler calls this with its own button, and the button's name
    /// decides the scene to load.
    /// </summary>
    public virtual void SetButtonListener(GameObject aGo) {
        SetSceneGo(string.Empty + GetGameNameNoPrefix(aGo.name));
    }

    /// <summary>
    /// Replace removes every occurrence of the prefix, so "gamename_abc" becomes "abc". A name
    /// without the prefix is returned unchanged.
    /// </summary>
    protected virtual string GetGameNameNoPrefix(string aStr) {
        return aStr.Replace(PREFIX_GAMENAME + "_", string.Empty);
    }
}
