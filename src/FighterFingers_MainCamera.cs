/*
 * Runs a touch puzzle on a 3 by 3 grid of cards, with a row of ten digit cards and a sliding
 * pointer below it. Setup finds the scene objects by module-name prefix, builds the grid and the
 * digit row from clones of the unit sensor, and sizes the platform to the view. A tap on a grid
 * card puts a random digit on that card. Twisting two fingers sets the pointer's direction. When
 * the pointer's trigger touches the digit card that matches, the tapped card turns green, and a
 * full green row or column ends the game.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

/// <summary>
/// Fighter Fingers Main Camera
/// </summary>
public class FighterFingers_MainCamera : GameTemplate_MainCamera
{
	#region Variables

	protected GameObject MyPlatform { get; set; }
	protected const string PROPERTYKEY_TOUCHMOVEPOSLAST = "touchmoveposlast";
	protected const string PROPERTYKEY_TOUCHMOVEPOSCURRENT = "touchmoveposcurrent";
	/// <summary>
	/// Keyed by touch fingerId as a string; each entry holds that finger's previous and current
	/// screen position as Vector2 strings, added on Began and removed on Ended or Canceled.
	/// </summary>
	protected JSONClass MyFingerIds { get; set; }
	public string MyString { get; set; }
	protected const int MAX_SIDEUNITS = 3;
	/// <summary>
	/// Indexed [x column, y row], both 0 to MAX_SIDEUNITS - 1; filled by SetUnits and read by the
	/// replace, win-colour and win-check loops.
	/// </summary>
	protected GameObject[,] MyGrid { get; set; }
	protected UnityEngine.GameObject MyUnitSensor { get; set; }
	/// <summary>
	/// Digits run 0 to MAX_DIGITS - 1: Random.Range with int bounds excludes the upper one, and
	/// SetUnitsSteelyard labels its cards 0 to 9.
	/// </summary>
	protected const int MAX_DIGITS = 10;
	public string MyDigit { get; set; }
	/// <summary>
	/// Names each digit card so OnTriggerEnter can tell them apart from other colliders.
	/// </summary>
	protected const string KEYWORD_UNITCARDINDICATOR = "Unit Card Indicator";
	protected GameObject MyLayerIndicator { get; set; }
	protected GameObject MySteelyard { get; set; }
	/// <summary>
	/// Marks a grid card as won; GetGameWon compares card colours to this exact value.
	/// </summary>
	protected Color COLOUR_UNITWINHUMAN = Color.green;
	protected Color COLOUR_UNITDEFAULT = Color.black;
	protected GameObject MyPointer { get; set; }
	#endregion




	#region Frameworks

	private void Start()
	{
		SetStart();
	}

	private void Update()
	{
		SetUpdate();
	}

	#endregion





	#region Virtuals

	protected override string GetModuleName()
	{
		return GAMEITEM_FIGHTERFINGERS;
	}

	protected override void SetGameObjects()
	{
		base.SetGameObjects();
		if (this.MyPlatform == null) {
			this.MyPlatform = GameObject.Find(GetModuleName() + " " + "Platform");
		}

		if (this.MyUnitSensor == null) {
			this.MyUnitSensor = GameObject.Find(GetModuleName() + " " + "Unit Sensor");
		}

		if (this.MySteelyard == null) {
			this.MySteelyard = GameObject.Find(GetModuleName() + " " + "Steelyard");
		}



		if (this.MyLayerIndicator == null) {
			this.MyLayerIndicator = GameObject.Find(GetModuleName() + " " + "Layer Indicator");
		}

		if (this.MyPointer == null) {
			this.MyPointer = GameObject.Find(GetModuleName() + " " + "Pointer");
		}
	}



	protected override void SetItemsCustomise()
	{
		// Clears clones from any earlier setup before the grid and digit row are cloned again
		// below.
		DestroyByPrefix(this.MyUnitSensor.name + "(Clone)");
		if (this.MyUnitSensor != null) {
			var aItem = this.MyUnitSensor.transform.Find(GetModuleName() + " " + "Unit Card").gameObject;
			aItem.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			aItem = this.MyUnitSensor.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject;
			if (aItem.GetComponent<Renderer>().materials.Length > 0) {
				Font aFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
				aItem.GetComponent<TextMesh>().font = aFont;
				aItem.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", aFont.material.mainTexture);
			}

			Font aTextFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
			aItem.GetComponent<TextMesh>().font = aTextFont;
			aItem.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", aTextFont.material.mainTexture);
		}


		if (this.MyPlatform != null) {
			var aItem = this.MyPlatform;
			Vector3 aSize = Vector3.one;
			// The platform becomes a square as large as the view allows. Example: orthographicSize
			// 5 on a 1920x1080 screen gives height 10 and width 17.78, so the scale is (10, 10,
			// 1).
			aSize = new Vector3(aSize.x, gameObject.GetComponent<Camera>().orthographicSize * 2, aSize.z);
			aSize = new Vector3(aSize.y * ((float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height), aSize.y, aSize.z);
			float aMin = Mathf.Min(aSize.x, aSize.y);
			aSize = new Vector3(aMin, aMin, aSize.z);
			aItem.transform.localScale = aSize;

			aItem.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
			Vector3 aPos = aItem.transform.parent.position;
			// Multiplying by zero moves the platform's parent to z = 0 and keeps its x and y.
			aPos = new Vector3(aPos.x, aPos.y, aPos.z * 0f);
			aItem.transform.parent.position = aPos;

			// SetUnits reads the platform's renderer bounds, so it must run after the scale is set
			// above.
			SetUnits();
		}

		if (this.MyGameMessage != null) {
			var aItem = this.MyGameMessage;
			aItem.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		}

		if (this.MySteelyard != null) {
			var aItem = this.MySteelyard;
			aItem.GetComponent<Renderer>().enabled = false;
			aItem.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			SetUnitsSteelyard();
		}

		if (this.MyPointer != null) {
			var aItem = this.MyPointer;
			// The pointer starts at the steelyard's position; its trigger collider is what fires
			// OnTriggerEnter against the digit cards.
			aItem.transform.position = MySteelyard.transform.position;
			aItem.GetComponent<BoxCollider>().isTrigger = true;
		}
	}



	/// <summary>
	/// Each call rebuilds the list from the base: the four keys are blanked for every language, and
	/// only English gets text. Its instructions start with the text the list holds under the module
	/// name.
	/// </summary>
	protected override JSONClass GetLangList()
	{
		JSONClass aList = base.GetLangList();
		IEnumerator aLanguages = aList.GetEnumerator();
		while (aLanguages.MoveNext()) {
			string aLanguageKey = ((System.Collections.Generic.KeyValuePair<string, JSONNode>)aLanguages.Current).Key;
			aList[string.Empty + aLanguageKey][LANGKEY_INSTRUCTIONS] = new JSONData(string.Empty);
			aList[string.Empty + aLanguageKey][LANGKEY_TIMER] = new JSONData(string.Empty);
			aList[string.Empty + aLanguageKey][LANGKEY_SCORE] = new JSONData(string.Empty);
			aList[string.Empty + aLanguageKey][LANGKEY_ENDINGNOTICE] = new JSONData(string.Empty);
			if (aLanguageKey.Equals(PROPERTYKEY_ENGLISH)) {
				aList[string.Empty + aLanguageKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}" + "\r\n" + "{1}" + "\r\n" + "{2}",
				                                                                                  string.Empty + aList[string.Empty + aLanguageKey][string.Empty + GetModuleName()].Value,
				                                                                                   "Tap To Play.",
				                                                                                  "\r\n" +
				                                                                                  "Goal: Aligned" + "\r\n" +
				                                                                                  "Matches. Dual" + "\r\n" +
				                                                                                  "Fingers Steering" + "\r\n" +
				                                                                                  "To Select.");
				aList[string.Empty + aLanguageKey][LANGKEY_TIMER].Value = "Timer";
				aList[string.Empty + aLanguageKey][LANGKEY_SCORE].Value = "Score";
				aList[string.Empty + aLanguageKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended." + "\r\n" + "Tap Reload.";
			}
		}
		return aList;
	}



	protected override IEnumerator SetTapStart()
	{
		// Finger state and the digit are reset each time tap handling starts. Touches are polled
		// once per frame while MyFlagStarted holds.
		this.MyFingerIds = JSON.Parse("{}") as JSONClass;
		this.MyDigit = string.Empty;
		while (this.MyFlagStarted) {
			foreach (var aTouch in Input.touches) {
				SetTouch(aTouch);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Each touch's stored position is updated before SetPlayerSpin reads the pairs. Only the first
	/// finger down (Count == 1 after it is added) is passed to SetTapDown, so a second finger
	/// steers but does not select.
	/// </summary>
	protected virtual void SetTouch(Touch aTouch)
	{
		if (aTouch.phase.Equals(TouchPhase.Began)) {
			this.MyFingerIds[string.Empty + aTouch.fingerId] = new JSONClass();

			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT] = new JSONData(string.Empty);
			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value = string.Empty + aTouch.position.ToString();

			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST] = new JSONData(string.Empty);
			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST].Value = string.Empty + this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value;

			if (this.MyGameState.Equals(GAMESTATE_READY)) {
				this.MyGameState = GAMESTATE_PLAYING;
			}

			if (this.MyFingerIds.Count == 1) {
				Vector3 aTapPos = new Vector3(aTouch.position.x, aTouch.position.y, 0.0f);
				SetTapDown(aTapPos);
			}
		}

		var aPhases = new ArrayList();
		aPhases.Add(TouchPhase.Moved);
		aPhases.Add(TouchPhase.Stationary);
		// On Moved or Stationary the old current position moves to last and the new position
		// becomes current, so SetPlayerSpin sees this frame's motion. A finger that stays still
		// ends with last equal to current.
		if (aPhases.Contains(aTouch.phase)) {
			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST] = new JSONData(string.Empty);
			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST].Value = string.Empty + this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value;

			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT] = new JSONData(string.Empty);
			this.MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value = string.Empty + aTouch.position.ToString();

			SetPlayerSpin();
		}

		if (aTouch.phase.Equals(TouchPhase.Ended) || aTouch.phase.Equals(TouchPhase.Canceled)) {
			this.MyFingerIds.Remove(string.Empty + aTouch.fingerId);
		}
	}



	/// <summary>
	/// Reads the first two entries the enumerator yields from MyFingerIds and turns their twist
	/// into a signed angle in degrees. That angle becomes the pointer's MyDirection and stays there
	/// until the next Moved or Stationary touch.
	/// </summary>
	protected virtual void SetPlayerSpin()
	{
		float aAngle = 0.0f;

		var aFoundKeys = this.MyFingerIds.GetEnumerator();
		var aFirstCurrent = new  ArrayList();
		var aFirstLast = new  ArrayList();
		while (aFoundKeys.MoveNext()) {
			// The first pass gathers the first finger; the second reads the second finger and
			// breaks. With one finger down, the loop ends with aAngle still 0, so the pointer holds
			// still.
			if (aFirstCurrent.Count >= 1) {
				// aFrom is the line from the first finger to the second at their LAST positions
				// (aFirstLast holds the first finger's LAST), and aTo the line at their CURRENT
				// ones (aFirstCurrent holds its CURRENT).
				var aSecondKey = ((System.Collections.Generic.KeyValuePair<string, JSONNode>)aFoundKeys.Current).Key;
				var aFrom = new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(this.MyFingerIds[string.Empty + aSecondKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value, 0)),
				                       float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(this.MyFingerIds[string.Empty + aSecondKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value, 1)))
				          - new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aFirstLast[0] as string, 0)),
				                       float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aFirstLast[0] as string, 1)));
				var aTo = new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(this.MyFingerIds[string.Empty + aSecondKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value, 0)),
				                     float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(this.MyFingerIds[string.Empty + aSecondKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value, 1)))
				        - new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aFirstCurrent[0] as string, 0)),
				                     float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aFirstCurrent[0] as string, 1)));
				// Unsigned angle between the two lines, in degrees within 0 to 180; the
				// 2D cross product on the next line gives it a sign, so a turn one way moves the
				// pointer right and the other way left.
				aAngle = Vector2.Angle(aFrom, aTo);
				// Example: aFrom (100, 0) and aTo (0, 100) give 90 degrees and a cross product of
				// 10000, so the angle is +90. Mathf.Sign returns 1 for zero, so parallel lines
				// keep a positive sign.
				aAngle *= Mathf.Sign(aFrom.x * aTo.y - aFrom.y * aTo.x);
				break;
			}

			var aKey = ((System.Collections.Generic.KeyValuePair<string, JSONNode>)aFoundKeys.Current).Key;
			aFirstLast.Add(string.Empty + this.MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value);
			aFirstCurrent.Add(string.Empty + this.MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value);
		}

		MyPointer.GetComponent<FighterFingers_Pointer>().MyDirection = aAngle;
	}



	protected override string GetGameStatus()
	{
		string aStatus = string.Empty;
		// Timer and score are floored to whole numbers, and the labels come from the current
		// language; MyString is shown as its own line after them.
		aStatus += string.Empty + (string.Empty + GetLangList()[string.Empty + MyLang][LANGKEY_TIMER].Value).ToUpper() + " " + ":" + " " + Mathf.FloorToInt(MyPlayingTimer) + "\r\n";
		aStatus += string.Empty + (string.Empty + GetLangList()[string.Empty + MyLang][LANGKEY_SCORE].Value).ToUpper() + " " + ":" + " " + Mathf.FloorToInt(MyPlayingScore) + "\r\n";
		aStatus += string.Empty + MyString + "\r\n" + string.Empty;
		return aStatus;
	}



	/// <summary>
	/// Puts one clone of the unit sensor in each cell, with its text blank and its card black.
	/// Scale is set before the renderer bounds are read, because the offsets depend on the scaled
	/// size.
	/// </summary>
	protected virtual void SetUnits()
	{
		if (this.MyUnitSensor != null) {
			MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];
			var aItem = this.MyUnitSensor;
			for (int i = 0; i < MAX_SIDEUNITS; i++) {
				for (int j = 0; j < MAX_SIDEUNITS; j++) {
					var aData = GameObject.Instantiate(aItem, aItem.transform.position, Quaternion.identity);
					aData.transform.SetParent(this.MyPlatform.transform);

					Vector3 aSize = Vector3.one;
					aSize = new Vector3(aSize.x / MAX_SIDEUNITS, aSize.y / MAX_SIDEUNITS, aSize.z);
					aData.transform.localScale = aSize;

					Vector3 aPos = aData.transform.position;
					aPos = new Vector3(aPos.x, aPos.y, MyPlatform.transform.position.z - 1);
					// Offsets are measured from the sensor's own position. Example: with a
					// platform 6 wide, each cell is 2 wide, so i = 0, 1, 2 lands at -2, 0 and +2
					// in x. The z of one less than the platform's keeps the cards off its surface.
					aPos = new Vector3(aPos.x + (i * aData.GetComponent<Renderer>().bounds.size.x), aPos.y + (j * aData.GetComponent<Renderer>().bounds.size.y), aPos.z);
					aPos = new Vector3(aPos.x + (0.5f * aData.GetComponent<Renderer>().bounds.size.x), aPos.y + (0.5f * aData.GetComponent<Renderer>().bounds.size.y), aPos.z);
					aPos = new Vector3(aPos.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, aPos.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, aPos.z);
					aData.transform.position = aPos;

					aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject.GetComponent<TextMesh>().text = string.Empty;
					var aColour = COLOUR_UNITDEFAULT;
					aData.transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.SetColor("_Color", aColour);

					MyGrid[i, j] = aData;
				}
			}
		}
	}



	/// <summary>
	/// Waits until play begins, then counts down once per second from the floored total. The first
	/// decrement comes before the first wait, so a 60-second total shows 59 at once. Score tracks
	/// the timer, so a faster win keeps a higher score. The game ends at zero, or as soon as the
	/// state leaves playing.
	/// </summary>
	protected override IEnumerator SetPlayingTimerStart()
	{
		while (!this.MyGameState.Equals(GAMESTATE_PLAYING)) {
			yield return null;
		}
		this.MyPlayingTimer = Mathf.FloorToInt(GetPlayingTimerTotalSeconds());
		this.MyPlayingScore = this.MyPlayingTimer;
		while (this.MyGameState.Equals(GAMESTATE_PLAYING) && this.MyPlayingTimer > 0) {
			this.MyPlayingTimer = Mathf.Clamp(this.MyPlayingTimer - 1, 0, 1000);
			this.MyPlayingScore = this.MyPlayingTimer;
			yield return new WaitForSeconds(1);
		}
		this.MyGameState = GAMESTATE_ENDED;
		yield return null;
	}

	
	
	protected override void SetTapDown(Vector3 aTapPos)
	{
		// The game leaves READY on the first tap, and once ENDED taps are ignored.
		if (this.MyGameState.Equals(GAMESTATE_READY)) {
			this.MyGameState = GAMESTATE_PLAYING;
		}
		if (this.MyGameState.Equals(GAMESTATE_ENDED)) {
			return;
		}
		var aScreenPoint = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray aTapRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aScreenPoint);
		// RaycastAll does not sort its hits; the loop takes the first one that is a card inside a
		// grid clone.
		RaycastHit[] someHitInfos = Physics.RaycastAll(aTapRay, Mathf.Infinity);
		foreach (RaycastHit aHit in someHitInfos) {
			var aData = aHit.collider.gameObject;
			if (aData.transform.parent.gameObject.name.StartsWith(GetModuleName() + " " + "Unit Sensor" + "(Clone)") //already clone at this point
			    && aData.name.StartsWith(GetModuleName() + " " + "Unit Card")) {
				this.MyDigit = string.Empty + UnityEngine.Random.Range(0, MAX_DIGITS);
				// Blanks every card that has text, so after the next line only the tapped card
				// shows the new digit.
				SetUnitReplaceAll(string.Empty, string.Empty);
				aData.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + this.MyDigit;
				break;
			}
		}
	}

	/// <summary>
	/// Sets the text of each card whose trimmed text is not blank to aTo, and leaves blank cards as
	/// they are. aFrom is not read.
	/// </summary>
	protected virtual void SetUnitReplaceAll(string aFrom, string aTo)
	{
		if (this.MyUnitSensor != null) {
			for (int i = 0; i < MAX_SIDEUNITS; i++) {
				for (int j = 0; j < MAX_SIDEUNITS; j++) {
					var aData = this.MyGrid[i, j];
					if (!aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty)) {
						aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + aTo;
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns every card that has text green, which after SetTapDown is the one tapped card. Green
	/// is never reset, so won cards build up over the game until GetGameWon sees a full line.
	/// </summary>
	public virtual void SetUnitWin()
	{
		if (this.MyUnitSensor != null) {
			for (int i = 0; i < MAX_SIDEUNITS; i++) {
				for (int j = 0; j < MAX_SIDEUNITS; j++) {
					var aData = this.MyGrid[i, j];
					if (!aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty)) {
						aData.transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.SetColor("_Color", COLOUR_UNITWINHUMAN);
					}
				}
			}
		}

		if (GetGameWon()) {
			MyGameState = GAMESTATE_ENDED;
		}
	}



	/// <summary>
	/// Lays out ten clones labelled 0 to 9 in a line along x, starting at the steelyard's left edge
	/// and sitting on its bottom edge. The card renderer is turned off so only the digit text
	/// shows; the clone's collider still meets the pointer.
	/// </summary>
	protected virtual void SetUnitsSteelyard()
	{
		if (this.MyUnitSensor != null) {
			var aItem = this.MyUnitSensor;
			for (int i = 0; i < MAX_DIGITS; i++) {
				var aData = GameObject.Instantiate(aItem, aItem.transform.position, Quaternion.identity);
				aData.name = KEYWORD_UNITCARDINDICATOR;
				aData.transform.SetParent(this.MySteelyard.transform);

				Vector3 aSize = Vector3.one;
				// Dividing by the parent's world size makes each clone's local scale the
				// reciprocal of the steelyard's bounds in x and y.
				aSize = new Vector3(aSize.x / aData.transform.parent.GetComponent<Renderer>().bounds.size.x, aSize.y / aData.transform.parent.GetComponent<Renderer>().bounds.size.y, aSize.z);
				aData.transform.localScale = aSize;

				Vector3 aPos = aData.transform.position;
				aPos = new Vector3(aPos.x, aPos.y, MySteelyard.transform.position.z);
				aPos = new Vector3(aPos.x + (i * aData.GetComponent<Renderer>().bounds.size.x), aPos.y, aPos.z);
				aPos = new Vector3(aPos.x + (0.5f * aData.GetComponent<Renderer>().bounds.size.x), aPos.y + (0.5f * aData.GetComponent<Renderer>().bounds.size.y), aPos.z);
				aPos = new Vector3(aPos.x + MySteelyard.GetComponent<Renderer>().bounds.size.x * -0.5f, aPos.y + MySteelyard.GetComponent<Renderer>().bounds.size.y * -0.5f, aPos.z);
				aData.transform.position = aPos;

				aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + i;
				aData.transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().enabled = false;
			}
		}
	}




	protected override void SetUpdate()
	{
		base.SetUpdate();

		// The steelyard and the pointer are shown only while the state is PLAYING.
		GameObject[] aItems = { this.MySteelyard, this.MyPointer };
		foreach (var aItem in aItems) {
			if (this.MyGameState.Equals(GAMESTATE_PLAYING)) {
				aItem.SetActive(true);
			} else {
				aItem.SetActive(false);
			}
		}
	}



	/// <summary>
	/// Checks only the three vertical lines MyGrid[i, 0..2] and the three horizontal lines
	/// MyGrid[0..2, i]; diagonals are not checked. Colours are compared exactly against
	/// COLOUR_UNITWINHUMAN.
	/// </summary>
	protected virtual bool GetGameWon()
	{
		bool isGameWon = false;

		for (int i = 0; i < MAX_SIDEUNITS; i++) {
			int j = 0;
			if (MyGrid[i, j].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
				if (MyGrid[i, j + 1].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
					if (MyGrid[i, j + 2].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
						isGameWon = true;
					}
				}
			}
			if (MyGrid[j, i].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
				if (MyGrid[j + 1, i].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
					if (MyGrid[j + 2, i].transform.Find(GetModuleName() + " " + "Unit Card").gameObject.GetComponent<Renderer>().material.color.Equals(COLOUR_UNITWINHUMAN)) {
						isGameWon = true;
					}
				}
			}
		}
		return isGameWon;
	}

	#endregion
}

/// <summary>
/// Fighter Fingers Pointer
/// </summary>
public class FighterFingers_Pointer : FighterFingers_MainCamera
{
	#region Variables

	public float MyDirection { get; set; }

	#endregion




	#region Frameworks

	private void Start()
	{
		SetStart();
	}

	private void Update()
	{
		SetUpdate();
	}

	#endregion




	#region Virtuals

	/// <summary>
	/// The pointer instance only finds its scene objects and fixes its language to English; it
	/// builds no grid or digit row of its own.
	/// </summary>
	protected override void SetItems()
	{
		SetGameObjects();
		this.MyLang = PROPERTYKEY_ENGLISH;
	}

	/// <summary>
	/// The pointer runs no timer; the main camera's timer controls the game's state.
	/// </summary>
	protected override IEnumerator SetPlayingTimerStart()
	{
		yield return null;
	}

	/// <summary>
	/// Does not call the base update, so the pointer does not toggle the active state of the
	/// steelyard or of itself. It slides in x toward its position plus MyDirection, at up to 10
	/// units per second. The target is clamped to half the steelyard's width either side of world x
	/// = 0. Example: width 8 keeps the target within -4 to 4.
	/// </summary>
	protected override void SetUpdate()
	{
		SetGameObjects();

		Vector3 aPos;
		float aSpeed;

		// The steelyard is found as a sibling under the pointer's own parent, not through the
		// fields the main camera set.
		GameObject aSteelyard = this.gameObject.transform.parent.Find(GetModuleName() + " " + "Steelyard").gameObject;

		aSpeed = Time.deltaTime * 10;
		aPos = gameObject.transform.position;
		aPos = new Vector3(Mathf.Clamp(aPos.x + this.MyDirection,
		                              aSteelyard.GetComponent<Renderer>().bounds.size.x * -0.5f,
		                              aSteelyard.GetComponent<Renderer>().bounds.size.x * 0.5f),
		                   aPos.y, aPos.z);
		gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, aPos, aSpeed);
	}

	/// <summary>
	/// Both tap handlers are empty so the pointer instance ignores taps; only the main camera
	/// selects cards.
	/// </summary>
	protected override void SetTapHold(Vector3 aTapPos)
	{
	}

	protected override void SetTapDown(Vector3 aTapPos)
	{
	}

	private void OnTriggerEnter(Collider aCollider)
	{
		// A win counts only when the digit card's text equals the main camera's MyDigit. MyDigit
		// starts empty on each tap start and matches none of the labels 0 to 9 until a grid card
		// has been tapped.
		if (aCollider.gameObject.name.StartsWith(KEYWORD_UNITCARDINDICATOR)) {
			var aData = aCollider.gameObject;
			if (MyMainCamera.GetComponent<FighterFingers_MainCamera>().MyDigit.Equals(aData.transform.Find(GetModuleName() + " " + "Unit Card" + "/" + "New Text").GetComponent<TextMesh>().text.Trim())) {
				MyMainCamera.GetComponent<FighterFingers_MainCamera>().SetUnitWin();
			}
		}
	}

	#endregion
}
