/*
 * Runs a 7-by-7 territory game on top of the shared game template camera: SetItemsCustomise scales
 * a square platform to the camera view, builds the grid of unit cards through SetUnits, places the
 * two player markers and adds go, farm and war buttons wired to the action methods. Each territory
 * keeps its state as text in its card's Owner, People, Farms and Coord TextMeshes, so the methods
 * read and parse those strings instead of fields. SetTapDown starts play and selects a unit, and
 * the buttons then act on MySelectedUnit relative to the cell that holds the human marker. A
 * once-per-second coroutine grows computer-owned populations, while SetUpdate each frame derives
 * farms from people, clears emptied cells, recolours them and ends the game once no computer-owned
 * cell remains.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using SimpleJSON;

public class ForcesAndThugs_MainCamera : GameTemplate_MainCamera {

	/// <summary>
	/// Cells per grid side; the grid holds 7 x 7 = 49 territories and its middle index is
	/// FloorToInt(7 * 0.5) = 3.
	/// </summary>
	protected const int MAX_SIDEUNITS = 7;
	/// <summary>
	/// Population cap for a cell; also the starting population of each computer-owned cell.
	/// </summary>
	protected const int MAX_PEOPLEPERUNIT = 100;
	/// <summary>
	/// Farms are derived as people divided by this value, so 100 people give 10 farms.
	/// </summary>
	protected const int MAX_FARMSPERUNIT = 10;

	/// <summary>
	/// Owner markers: a card's Owner text holds one of these, or an empty string for a neutral
	/// cell.
	/// </summary>
	protected const string MARKER_PLAYERHUMAN = "♠";
	protected const string MARKER_PLAYERCOMPUTER = "♥";

	protected const string LANGKEY_TERRITORY = "langkey_territory";
	protected const string DELIMITED_SEPARATOR = ",";
	protected const string LANGKEY_OWNER = "langkey_owner";
	protected const string LANGKEY_FARMS = "langkey_farms";
	protected const string LANGKEY_PEOPLE = "langkey_people";

	protected const string GAMEMENU_KEYGO = "gamemenu_keygo";
	protected const string GAMEMENU_KEYFARM = "gamemenu_keyfarm";
	protected const string GAMEMENU_KEYTURFWAR = "gamemenu_keyturfwar";

	protected const string LANGKEY_GUIDE = "langkey_guide";

	// Use this for initialization
	void Start () {
		SetStart ();
	}
	
	// Update is called once per frame
	void Update () {
		SetUpdate ();
	}

	protected override string GetModuleName ()
	{
		return GAMEITEM_FORCESANDTHUGS;
	}

	/// <summary>
	/// Looks up the scene templates by module-name prefix, only filling references that are still
	/// unset.
	/// </summary>
	protected override void SetGameObjects ()
	{
		base.SetGameObjects ();

		if (MyUnitSensor == null) {
			MyUnitSensor = GameObject.Find (GetModuleName () + " Unit Sensor");
		}

		if (MyPlatform == null) {
			MyPlatform = GameObject.Find (GetModuleName () + " Platform");
		}

		if (MyPlayer == null) {
			MyPlayer = GameObject.Find (GetModuleName () + " Player");
		}
	}

	protected override void SetItemsCustomise ()
	{
		// Removes unit clones left from an earlier setup so a rebuild does not stack a second
		// grid.
		DestroyByPrefix (MyUnitSensor.name + "(Clone)");

		GameObject aGo;
		Vector3 aV3;

		// The player template's own renderer is hidden and both markers are cloned from it, so
		// only their Marker child text shows, as a spade for the human and a heart for the
		// computer.
		if (MyPlayer != null) {

			aGo = MyPlayer;

			aGo.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			aGo.GetComponent<Renderer>().enabled = false;

			MyPlayerHuman = Instantiate (aGo);
			MyPlayerHuman.transform.Find ("Marker").gameObject.GetComponent<TextMesh> ().text = MARKER_PLAYERHUMAN;

			MyPlayerComputer = Instantiate (aGo);
			MyPlayerComputer.transform.Find ("Marker").gameObject.GetComponent<TextMesh> ().text = MARKER_PLAYERCOMPUTER;
		}

		if (MyUnitSensor != null) {

			// The settings are made on the template card, so the clones created in SetUnits
			// inherit them.
			aGo = MyUnitSensor.transform.Find (GetModuleName () + " Unit Card").gameObject;
			aGo.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			aGo = MyUnitSensor.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject;

			if ((aGo.GetComponent<Renderer>().materials.Length) > 0) {

				// The Owner TextMesh is given the built-in Arial font and its renderer's material
				// is pointed at that font's glyph texture, so the drawn glyphs come from the same
				// atlas as the font.
				Font aTextFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
				aGo.GetComponent<TextMesh>().font = aTextFont;
				aGo.GetComponent<Renderer>().materials[0].SetTexture ("_MainTex", aTextFont.material.mainTexture);
			}

			Font aFont = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			aGo.GetComponent<TextMesh>().font = aFont;
			aGo.GetComponent<Renderer>().sharedMaterial.SetTexture ("_MainTex", aFont.material.mainTexture);
		}

		if (MyPlatform != null)
		{
			aGo = MyPlatform;

			aV3 = Vector3.one;

			// Platform height is the orthographic view height, width follows the screen aspect;
			// taking the smaller gives a square, e.g. orthographicSize 5 on 16:9 gives 10 by 17.8,
			// so scale 10 x 10.
			aV3 = new Vector3 (aV3.x, this.gameObject.GetComponent<Camera>().orthographicSize * 2, aV3.z);
			aV3 = new Vector3 (aV3.y * ((float)Screen.width / (float)Screen.height), aV3.y, aV3.z);

			float aF = Mathf.Min (aV3.x, aV3.y);
			aV3 = new Vector3 (aF, aF, aV3.z);

			aGo.transform.localScale = aV3;
			aGo.GetComponent<Renderer>().material.SetColor ("_Color", Color.green);

			// SetUnits needs the platform scaled first, because cell size and placement are read
			// from the platform's renderer bounds.
			SetUnits ();
		}

		if (MyGameMessage != null){
			MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
		}

		if (MyGameMenu != null) {

			foreach (string aStr in new string[]{ GAMEMENU_KEYGO, GAMEMENU_KEYFARM, GAMEMENU_KEYTURFWAR }) {

				// The template button is briefly activated so each clone is created active, then
				// hidden again so only the three clones appear.
				aGo = MyGameMenu.transform.Find ("Canvas/Button").gameObject;
				aGo.SetActive (true);

				GameObject aGoButton = Instantiate (aGo);
				aGo.SetActive (false);

				aGoButton.transform.SetParent (aGo.transform.parent);

				// Makes the button square with side equal to its smaller dimension.
				aV3 = aGoButton.GetComponent<RectTransform>().sizeDelta;
				aV3 = new Vector2 (Mathf.Min (aV3.x, aV3.y), Mathf.Min (aV3.x, aV3.y));
				aGoButton.GetComponent<RectTransform>().sizeDelta = aV3;

				aGoButton.transform.Find ("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = string.Empty;

				if (aStr.Equals(GAMEMENU_KEYGO)) {
					aGoButton.transform.Find ("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "go";
				}

				if (aStr.Equals(GAMEMENU_KEYFARM)) {
					aGoButton.transform.Find ("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "farm";
				}

				if (aStr.Equals(GAMEMENU_KEYTURFWAR)) {
					aGoButton.transform.Find ("Text").gameObject.GetComponent<UnityEngine.UI.Text>().text = "war";
				}

				aV3 = aGoButton.GetComponent<RectTransform> ().position;
				// Moves the button to the right screen edge, then back by half its size so it sits
				// inside the screen.
				aV3 = new Vector3 (aV3.x + Screen.width * 1.0f, aV3.y + Screen.height * 0.0f, aV3.z);
				aV3 = new Vector3 (aV3.x + aGoButton.GetComponent<RectTransform> ().sizeDelta.x * -0.5f, aV3.y + aGoButton.GetComponent<RectTransform> ().sizeDelta.y * -0.5f, aV3.z);

				// Stacks the buttons up the right edge: go three button heights up, farm two, war
				// one.
				if (aStr.Equals(GAMEMENU_KEYGO)) {
					aV3 = new Vector3 (aV3.x, aV3.y + aGoButton.GetComponent<RectTransform> ().sizeDelta.y * 3f, aV3.z);
				}

				if (aStr.Equals(GAMEMENU_KEYFARM)) {
					aV3 = new Vector3 (aV3.x, aV3.y + aGoButton.GetComponent<RectTransform> ().sizeDelta.y * 2f, aV3.z);
				}

				if (aStr.Equals(GAMEMENU_KEYTURFWAR)) {
					aV3 = new Vector3 (aV3.x, aV3.y + aGoButton.GetComponent<RectTransform> ().sizeDelta.y * 1f, aV3.z);
				}

				aGoButton.GetComponent<RectTransform> ().position = aV3;

				if (aStr.Equals(GAMEMENU_KEYTURFWAR)) {
					aGoButton.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
						SetActionTurfWar ();
					});
				}

				if (aStr.Equals(GAMEMENU_KEYFARM)) {
					aGoButton.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
						SetActionFarm ();
					});
				}

				if (aStr.Equals(GAMEMENU_KEYGO)) {
					aGoButton.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
						SetActionGo ();
					});
				}
			}
		}
	}
		
	/// <summary>
	/// The first tap while READY starts play and flips all cards 180 degrees about x to show their
	/// faces; later taps raycast into the scene and select the unit whose collider was hit.
	/// </summary>
	protected override void SetTapDown (Vector3 aTapPos)
	{
		Vector3 aV3;
		Ray aRay;
		RaycastHit[] aHitArray;
		GameObject aGoCard = null;

		if (MyGameState.Equals (GAMESTATE_READY)) {

			MyGameState = GAMESTATE_PLAYING;

			for (int y = 0; y < MAX_SIDEUNITS; y++) {
				for (int x = 0; x < MAX_SIDEUNITS; x++) {

					aGoCard = MyGrid [x, y].transform.Find (GetModuleName () + " Unit Card").gameObject;

					aV3 = aGoCard.transform.eulerAngles;
					// The modulo keeps the x angle within 0 to 360, e.g. 270 becomes 90.
					aV3 = new Vector3 ((aV3.x + 180) % 360, aV3.y, aV3.z);

					aGoCard.transform.eulerAngles = aV3;
				}
			}
		}

		// Once the game has ended, taps neither select nor change anything.
		if (MyGameState.Equals (GAMESTATE_ENDED)) {
			return;
		}

		aV3 = new Vector3 (aTapPos.x, aTapPos.y, 0.0f);

		aRay = this.gameObject.GetComponent<Camera>().ScreenPointToRay (aV3);
		// RaycastAll returns every collider on the ray, so when several units are hit the last
		// matching one in the array stays selected.
		aHitArray = Physics.RaycastAll (aRay, Mathf.Infinity);

		foreach (RaycastHit aRch in aHitArray) {

			if ((aRch.collider.gameObject.name).StartsWith (MyUnitSensor.name + "(Clone)"))
			{
				aGoCard = aRch.collider.gameObject.transform.Find (GetModuleName () + " Unit Card").gameObject;

				if (MyGameState.Equals (GAMESTATE_PLAYING)) {
					// The card's parent is the unit clone itself, which is what the action methods
					// expect in MySelectedUnit.
					MySelectedUnit = aGoCard.transform.parent.gameObject;
				}
			}
		}
	}
		
	/// <summary>
	/// Builds the grid: each clone is parented to the platform at 1/7 of its scale, placed by
	/// index, given its Coord text as "i,j" and its starting owner, people and farms, then stored
	/// in MyGrid[i, j].
	/// </summary>
	protected virtual void SetUnits ()
	{
		if (MyUnitSensor != null) {

			MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];

			GameObject aGoSample = MyUnitSensor;
			GameObject aGo;

			Vector3 aV3;

			for (int i = 0; i < MAX_SIDEUNITS; i++) {
				for (int j = 0; j < MAX_SIDEUNITS; j++) {

					aGo = Instantiate (aGoSample, aGoSample.transform.position, Quaternion.identity);
					aGo.transform.SetParent (MyPlatform.transform);

					aV3 = Vector3.one;
					aV3 = new Vector3 (aV3.x / MAX_SIDEUNITS, aV3.y / MAX_SIDEUNITS, aV3.z);
					aGo.transform.localScale = aV3;

					aV3 = aGo.transform.position;
					// Places cells one unit nearer the camera than the platform so they draw and
					// raycast in front of it.
					aV3 = new Vector3 (aV3.x, aV3.y, MyPlatform.transform.position.z - 1f);
					// Offsets by whole cell sizes from the cell's index, then half a cell to
					// centre it, then back by half the platform so index 0 starts at the
					// platform's lower-left edge.
					aV3 = new Vector3 (aV3.x + i * aGo.GetComponent<Renderer>().bounds.size.x, aV3.y + j * aGo.GetComponent<Renderer>().bounds.size.y, aV3.z);
					aV3 = new Vector3 (aV3.x + 0.5f * aGo.GetComponent<Renderer>().bounds.size.x, aV3.y + 0.5f * aGo.GetComponent<Renderer>().bounds.size.y, aV3.z);
					aV3 = new Vector3 (aV3.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, aV3.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, aV3.z);
					aGo.transform.position = aV3;

					aGo.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text = string.Empty;
					aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = "0";
					aGo.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text = "0";
					aGo.transform.Find (GetModuleName () + " Unit Card/Coord").gameObject.GetComponent<TextMesh> ().text = string.Empty + i + DELIMITED_SEPARATOR + j;

					int aPadding = 1;

					// Clamp returns i unchanged only when i is within 3 - 1 to 3 + 1, so this
					// selects the central 3 x 3 block, indices 2 to 4, as the computer's starting
					// nine cells.
					if ((i == Mathf.Clamp (i, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f) - aPadding, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f) + aPadding))
						&& (j == Mathf.Clamp (j, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f) - aPadding, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f) + aPadding)))
					{
						aGo.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text = MARKER_PLAYERCOMPUTER;
						aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = string.Empty + MAX_PEOPLEPERUNIT;
						aGo.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text = string.Empty + MAX_FARMSPERUNIT;
					}

					// Only cell 3,3 matches, so the computer marker starts at the grid centre.
					if ((i == Mathf.Clamp (i, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f), Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f)))
						&& (j == Mathf.Clamp (j, Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f), Mathf.FloorToInt (MAX_SIDEUNITS * 0.5f))))
					{
						MyPlayerComputer.transform.SetParent(aGo.transform);
						MyPlayerComputer.transform.localPosition = Vector3.zero;
					}

					// Only cell 0,0 matches, so the human marker starts in a corner, outside the
					// computer block.
					if ((i == Mathf.Clamp (i, 0, 0))
						&& (j == Mathf.Clamp (j, 0, 0)))
					{
						MyPlayerHuman.transform.SetParent(aGo.transform);
						MyPlayerHuman.transform.localPosition = Vector3.zero;
					}

					aGo.GetComponent<Renderer>().enabled = true;

					MyGrid [i, j] = aGo;
				}
			}
		}
	}

	/// <summary>
	/// Blanks every game text key for each language, then fills in English values; other languages
	/// keep empty strings.
	/// </summary>
	protected override JSONClass GetLangList ()
	{
		JSONClass aDictLang = base.GetLangList ();

		foreach (KeyValuePair<string, JSONNode> aPair in aDictLang) {

			string aKey = aPair.Key;

			aDictLang [string.Empty + aKey] [LANGKEY_INSTRUCTIONS] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_TIMER] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_SCORE] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_ENDINGNOTICE] = new JSONData (string.Empty);

			aDictLang [string.Empty + aKey] [LANGKEY_TERRITORY] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_OWNER] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_FARMS] = new JSONData (string.Empty);
			aDictLang [string.Empty + aKey] [LANGKEY_PEOPLE] = new JSONData (string.Empty);

			aDictLang [string.Empty + aKey] [LANGKEY_GUIDE] = new JSONData (string.Empty);

			if (aKey.Equals (PROPERTYKEY_ENGLISH)) {

				// The instructions start with the English text already stored under the module
				// name, followed by the goal of taking the heart-marked cells.
				aDictLang [string.Empty + aKey] [LANGKEY_INSTRUCTIONS].Value = string.Empty
					+ aDictLang [string.Empty + aKey] [string.Empty + GetModuleName ()].Value + "\r\n"
					+ "Tap To Play." + "\r\n"
					+ "Goal:" + "\r\n"
					+ "Seize territories" + "\r\n"
					+ "of " + "♥" + ".";

				aDictLang [string.Empty + aKey] [LANGKEY_TIMER].Value = "Timer";

				aDictLang [string.Empty + aKey] [LANGKEY_SCORE].Value = "Score";

				aDictLang [string.Empty + aKey] [LANGKEY_ENDINGNOTICE].Value = "Game Ended." + "\r\n"
					+ "Tap Reload.";

				aDictLang [string.Empty + aKey] [LANGKEY_TERRITORY].Value = "Territory";
				aDictLang [string.Empty + aKey] [LANGKEY_OWNER].Value = "Owner";
				aDictLang [string.Empty + aKey] [LANGKEY_FARMS].Value = "Farms";
				aDictLang [string.Empty + aKey] [LANGKEY_PEOPLE].Value = "People";

				aDictLang [string.Empty + aKey] [LANGKEY_GUIDE].Value = "1. Tap on a" + "\r\n"
					+ "territory." + "\r\n"
					+ "2. Tap on an" + "\r\n"
					+ "action button." + "\r\n";
			}
		}

		return aDictLang;
	}

	protected GameObject MyUnitSensor { get; set; }

	protected GameObject MyPlatform { get; set; }
	/// <summary>
	/// Indexed [x, y], matching the "x,y" text in each card's Coord.
	/// </summary>
	protected GameObject[,] MyGrid { get; set; }

	/// <summary>
	/// The unit last hit by a tap; null until the first selection, which keeps actions disabled.
	/// </summary>
	protected GameObject MySelectedUnit { get; set; }

	protected GameObject MyPlayerHuman { get; set; }

	protected GameObject MyPlayerComputer { get; set; }

	protected GameObject MyPlayer { get; set; }

	/// <summary>
	/// Waits until play starts, then once a second counts the timer up, capped at 1000, and grows
	/// the population of every computer-owned cell until the state leaves PLAYING.
	/// </summary>
	protected override IEnumerator SetPlayingTimerStart ()
	{
		while (!MyGameState.Equals (GAMESTATE_PLAYING)) {
			yield return null;
		}

		MyPlayingTimer = Mathf.FloorToInt (GetPlayingTimerTotalSeconds ());
		MyPlayingTimer = 0;

		while (MyGameState.Equals (GAMESTATE_PLAYING) && MyPlayingTimer >= 0) {

			MyPlayingTimer = Mathf.Clamp (MyPlayingTimer + 1, 0, 1000);

			GameObject aGoUnit;

			if(MyPlayerComputer != null){
				foreach (Transform aT in MyPlatform.transform) {

					aGoUnit = aT.gameObject;

					// Ownership is read from the card text, so a cell counts as the computer's
					// only while its Owner shows the heart marker.
					if (aGoUnit.transform.Find (GetModuleName() + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Equals (MARKER_PLAYERCOMPUTER)) {
						SetTerritoryBuilding (aGoUnit);
					}
				}
			}

			yield return new WaitForSeconds (1f);

		}

		yield return null;

	}

	/// <summary>
	/// Builds the status text: the timer line always, then either the guide when nothing is
	/// selected or the selected cell's coordinate, owner, farms and people.
	/// </summary>
	protected override string GetGameStatus ()
	{
		string aStr = string.Empty;

		aStr += string.Empty
			+ string.Format ("{0}: {1}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_TIMER].Value.ToUpper (), string.Empty + MyPlayingTimer);

		if (MySelectedUnit == null) {

			aStr += string.Empty
				+ string.Format ("{0}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_GUIDE].Value.ToUpper ());

			return aStr;
		}

		aStr += string.Empty
			+ string.Format ("{0} : {1}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_TERRITORY].Value.ToUpper (), MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Coord").GetComponent<TextMesh> ().text.Replace(DELIMITED_SEPARATOR, string.Empty))
			+ string.Format ("{0} : {1}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_OWNER].Value.ToUpper (), MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Owner").GetComponent<TextMesh> ().text)
			+ string.Format ("{0} : {1}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_FARMS].Value.ToUpper (), MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Farms").GetComponent<TextMesh> ().text)
			+ string.Format ("{0} : {1}\r\n", GetLangList () [string.Empty + MyLang] [LANGKEY_PEOPLE].Value.ToUpper (), MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/People").GetComponent<TextMesh> ().text)
			+ string.Empty;

		return aStr;
	}

	protected override void SetUpdate ()
	{
		base.SetUpdate ();

		GameObject aGo;

		if (MyPlatform != null) {

			// Stays true unless some cell is still computer-owned this frame, which is how the win
			// is detected.
			bool aIsGameEnding = true;

			string aStr;

			foreach (Transform aT in MyPlatform.transform) {

				aGo = aT.gameObject;

				aStr = aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text;
				// Farms are recomputed from people every frame, e.g. 57 people give 5 farms;
				// anything under 10 people gives 0 farms and the cell is cleared below.
				aGo.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text = string.Empty + Mathf.CeilToInt(int.Parse(aStr) / MAX_FARMSPERUNIT);
				aStr = aGo.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text;

				// Clearing happens before the owner check, so a computer cell emptied this frame
				// already counts as neutral for the ending test.
				if (int.Parse (aStr) <= 0) {
					SetTerritoryClear (aGo);
				}

				// Colours encode ownership: red for the computer, black for the human, green for
				// neutral, with the selected cell shown gray over any of these.
				if (aGo.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Equals (MARKER_PLAYERCOMPUTER)) {
					aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.red);
					aIsGameEnding = false;
				} else if (aGo.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Equals (MARKER_PLAYERHUMAN)) {
					aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.black);
				} else {
					aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.green);
				}

				if (aGo.Equals(MySelectedUnit)) {
					aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.gray);
				}
			}

			if (aIsGameEnding) {
				MyGameState = GAMESTATE_ENDED;
			}
		}

		if (MyPlayerHuman != null) {
			aGo = MyPlayerHuman;
			// Both markers are shown only while PLAYING, so they stay hidden before the first tap
			// and after the game ends.
			aGo.transform.Find ("Marker").gameObject.GetComponent<Renderer> ().enabled = MyGameState.Equals (GAMESTATE_PLAYING);
		}

		if (MyPlayerComputer != null) {
			aGo = MyPlayerComputer;
			aGo.transform.Find ("Marker").gameObject.GetComponent<Renderer> ().enabled = MyGameState.Equals (GAMESTATE_PLAYING);
		}
	}

	/// <summary>
	/// Moves the human marker onto the selected cell if that cell is not computer-owned and lies
	/// within one step, diagonals included, of the marker's current cell.
	/// </summary>
	public virtual void SetActionGo(){

		if (!IsTerritoryActionValid()) {
			return;
		}

		if(MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Trim().Equals (MARKER_PLAYERCOMPUTER)){
			return;
		}

		if(!IsInProximity(MyPlayerHuman, MySelectedUnit, 1)){
			return;
		}

		MyPlayerHuman.transform.SetParent (MySelectedUnit.transform);
		MyPlayerHuman.transform.localPosition = Vector3.zero;
	}
		
	/// <summary>
	/// Farming needs the selected cell to be the one the human marker stands on (range 0) and not
	/// computer-owned; it claims the cell for the human and adds one farm.
	/// </summary>
	public virtual void SetActionFarm(){

		if (!IsTerritoryActionValid()) {
			return;
		}

		if(!IsInProximity(MyPlayerHuman, MySelectedUnit, 0)){
			return;
		}

		if(MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Trim().Equals (MARKER_PLAYERCOMPUTER)){
			return;
		}

		MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text = MARKER_PLAYERHUMAN;

		string aStr = MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text;
		int aI;
		if (int.TryParse (aStr, out aI)) {
			// Farms rise by one up to the cap and people are set to farms times 10, e.g. a neutral
			// cell with 0 farms becomes 1 farm and 10 people, enough to survive the next
			// SetUpdate.
			aI = Mathf.Clamp (aI + 1, 0, MAX_FARMSPERUNIT);
			MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text = string.Empty + aI;

			MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = string.Empty + aI * (MAX_PEOPLEPERUNIT / MAX_FARMSPERUNIT);
		}

	}
		
	/// <summary>
	/// Attacks a computer-owned cell within one step of the human marker, provided the marker's own
	/// cell belongs to the human; both cells then lose people.
	/// </summary>
	public virtual void SetActionTurfWar(){

		int aComputerUnits = 0;

		if (!IsTerritoryActionValid ()) {
			return;
		}

		if(!IsInProximity(MyPlayerHuman, MySelectedUnit, 1)){
			return;
		}

		if(!MySelectedUnit.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Trim().Equals (MARKER_PLAYERCOMPUTER)){
			return;
		}

		if(!MyPlayerHuman.transform.parent.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Trim().Equals (MARKER_PLAYERHUMAN)){
			return;
		}

		// The cell holding the computer marker can only be attacked once it is the last
		// computer-owned cell; the count stops at the second one found.
		if(MyPlayerComputer.transform.parent.gameObject.Equals(MySelectedUnit)){
			foreach (Transform aT in MyPlatform.transform) {

				if (aT.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text.Equals (MARKER_PLAYERCOMPUTER)) {

					aComputerUnits += 1;

					if (aComputerUnits > 1) {
						return;
					}
				}
			}
		}

		// Both the target and the attacker's own cell take losses, so attacking from a small cell
		// can leave it cleared by SetUpdate.
		SetTerritoryFighting (MySelectedUnit);
		SetTerritoryFighting (MyPlayerHuman.transform.parent.gameObject);

	}

	/// <summary>
	/// Shared guard for the actions: play must be running and a unit must be selected.
	/// </summary>
	protected virtual bool IsTerritoryActionValid(){

		if(!MyGameState.Equals(GAMESTATE_PLAYING)){
			return false;
		}

		if(MySelectedUnit == null){
			return false;
		}

		return true;
	}

	/// <summary>
	/// Compares the grid coordinates of the cell that holds aReference with those of aPoint, read
	/// from the "x,y" Coord text; true when both axes differ by at most aRange, e.g. 2,2 and 3,3
	/// with range 1 pass, 2,2 and 4,3 fail.
	/// </summary>
	protected virtual bool IsInProximity(GameObject aReference, GameObject aPoint, int aRange){

		string aStr;
		int aX;
		int aY;

		// aReference is a marker, so its cell is its parent; aPoint is already a cell.
		aStr = aReference.transform.parent.Find (GetModuleName () + " Unit Card/Coord").gameObject.GetComponent<TextMesh> ().text;
		aX = int.Parse (MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord (aStr, 0));
		aY = int.Parse (MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord (aStr, 1));

		aStr = aPoint.transform.Find (GetModuleName () + " Unit Card/Coord").gameObject.GetComponent<TextMesh> ().text;
		int aTargetX = int.Parse (MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord (aStr, 0));
		int aTargetY = int.Parse (MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord (aStr, 1));


		if(!(
			(aX == Mathf.Clamp(aX, aTargetX - aRange, aTargetX + aRange))
			&&
			(aY == Mathf.Clamp(aY, aTargetY - aRange, aTargetY + aRange))
		)){

			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns a cell to neutral: empty owner with zero farms and people.
	/// </summary>
	protected virtual void SetTerritoryClear(GameObject aGo){
		aGo.transform.Find (GetModuleName () + " Unit Card/Owner").gameObject.GetComponent<TextMesh> ().text = string.Empty;
		aGo.transform.Find (GetModuleName () + " Unit Card/Farms").gameObject.GetComponent<TextMesh> ().text = string.Empty + 0;
		aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = string.Empty + 0;
	}

	/// <summary>
	/// Removes a random 0 to 9 people, since the int Range excludes its maximum, and never goes
	/// below 0, e.g. 5 people minus 7 gives 0.
	/// </summary>
	protected virtual void SetTerritoryFighting(GameObject aGo){

		string aStr;

		aStr = aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text.Trim();

		int aI;
		if (int.TryParse (aStr, out aI)) {
			aI = Mathf.Clamp (aI - UnityEngine.Random.Range(0, MAX_FARMSPERUNIT), 0, aI);
			aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = string.Empty + aI;
		}
	}

	/// <summary>
	/// Adds a random 0 to 9 people, capped at 100, e.g. 95 plus 7 gives 100; the lower clamp bound
	/// keeps the count from dropping.
	/// </summary>
	protected virtual void SetTerritoryBuilding(GameObject aGo){

		string aStr;

		aStr = aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text.Trim();

		int aI;
		if (int.TryParse (aStr, out aI)) {
			
			aI = Mathf.Clamp (aI + UnityEngine.Random.Range(0, MAX_FARMSPERUNIT), aI, MAX_PEOPLEPERUNIT);
			aGo.transform.Find (GetModuleName () + " Unit Card/People").gameObject.GetComponent<TextMesh> ().text = string.Empty + aI;
		}

	}
}
