/*
 * Builds a 2×2 grid of coloured tap cells on a square green platform. Each tap on any cell raises
 * the score by one and shows it on every cell, both as a plain counter and as one base-3 digit per
 * cell. SetGameObjects looks up the template sensor and platform by name. SetItemsCustomise sizes
 * the platform and calls SetUnits to clone the cells into MyGrid. SetTapDown then reads MyGrid, so
 * the grid must exist before the first scoring tap; GetLangList supplies the on-screen texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

using Math = System.Math;

public class AbacusLadder_MainCamera : GameTemplate_MainCamera {
	// Static Variables
	protected const int MAX_SIDEUNITS = 2;
	protected const int MAX_DIGIT = 3;

	// Constructors
	public AbacusLadder_MainCamera() {

	}

	// Objects

	// Variables
	protected GameObject MyUnitSensor { get; set; }
	protected GameObject MyPlatform { get; set; }
	/// <summary>
	/// Filled by SetUnits as [x, y]; SetTapDown reads the first index as the row, so cell [a, b]
	/// shows base-3 digit a*2+b.
	/// </summary>
	protected GameObject[,] MyGrid { get; set; }

	// Called when the script instance is being loaded.
	private void Start() {
		SetStart ();
	}

	// Called every frame, if the MonoBehaviour is enabled.
	private void Update() {
		SetUpdate ();
	}

	protected override string GetModuleName() {
		return GAMEITEM_ABACUSLADDER;
	}

	protected override void SetGameObjects() {
		base.SetGameObjects ();

		if (MyUnitSensor == null) {
			// Lookups run only while the field is still null, so repeated calls keep the first
			// objects found.
			MyUnitSensor = GameObject.Find (GetModuleName () + " Unit Sensor");
		}
		if (MyPlatform == null) {
			MyPlatform = GameObject.Find (GetModuleName () + " Platform");
		}
	}

	protected override void SetItemsCustomise() {
		// Destroy Prefabs
		DestroyByPrefix (GetModuleName () + " Unit Sensor(Clone)");

		GameObject aGo;

		// Game Item 'Normal Card'
		if (MyUnitSensor != null) {
			aGo = MyUnitSensor;
			aGo.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}

		// Game Item 'Normal Card Platform'
		if (MyPlatform != null) {
			aGo = MyPlatform;
			Vector3 aScale = Vector3.one;
			// Makes the platform a square matching the shorter side of the visible area: height is
			// twice the orthographic size, width is height times aspect. Example: size 5 on a 16:9
			// screen gives height 10 and width about 17.8, so the scale is (10, 10, 1).
			aScale = new Vector3 (aScale.x, gameObject.GetComponent<Camera> ().orthographicSize * 2, aScale.z);
			aScale = new Vector3 (aScale.y * ((float)Screen.width / (float)Screen.height), aScale.y, aScale.z);
			float aScaleMinimum = Mathf.Min (aScale.x, aScale.y);
			aScale = new Vector3 (aScaleMinimum, aScaleMinimum, aScale.z);
			aGo.transform.localScale = aScale;
			aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.green);

			// Cells are parented to the platform and placed against its bounds, so they are built
			// only once it exists.
			SetUnits ();
		}

		// Game Message
		if (MyGameMessage != null) {
			MyGameMessage.GetComponent<Renderer> ().material.SetColor ("_Color", Color.black);
		}
	}

	protected override void SetTapDown(Vector3 aTapPos)
	{
		// A first tap moves a ready game into play; once the game has ended, taps do nothing.
		if (MyGameState.Equals (GAMESTATE_READY)) {
			MyGameState = GAMESTATE_PLAYING;
		}
		if (MyGameState.Equals (GAMESTATE_ENDED)) {
			return;
		}

		Vector3 aRayOrigin = new Vector3 (aTapPos.x, aTapPos.y, 0);
		Ray aRay = this.gameObject.GetComponent<Camera> ().ScreenPointToRay (aRayOrigin);
		// RaycastAll returns every collider along the ray, so each matching cell hit by one tap
		// adds one to the score.
		RaycastHit[] aRaycastHit = Physics.RaycastAll(aRay,Mathf.Infinity);
		foreach(RaycastHit aHit in aRaycastHit){
			GameObject aGoHit = aHit.collider.gameObject;

			if (aGoHit.name.StartsWith (GetModuleName () + " Unit Sensor(Clone)")) {
				MyPlayingScore++;

				// Every cell is rewritten on each scoring hit, not just the one tapped.
				int aGridAmount = (int)Mathf.Pow (MAX_SIDEUNITS, 2);
				for (int i = 0; i < aGridAmount; i++) {
					int aGridRow = Mathf.FloorToInt (i / MAX_SIDEUNITS);
					int aGridCol = i % MAX_SIDEUNITS;

                    MyGrid[aGridRow, aGridCol].transform.Find(GetModuleName() + " Unit Sensor Counter").gameObject.GetComponent<TextMesh>().text = "" + MyPlayingScore;

                    // The score wraps at 81 because four cells each hold one base-3 digit, and the
                    // index row*2+col picks the power of 3 to divide by. Example: score 5 gives
                    // digits 2,1,0,0, so [0,0] shows 2, [0,1] shows 1 and the others 0.
                    int aWrappedScore = (int) (MyPlayingScore % Mathf.Pow(3, 4)); // 3^4 counter
					MyGrid [aGridRow, aGridCol].transform.Find ("New Text").gameObject.GetComponent<TextMesh> ().text = "" + 
						(Mathf.FloorToInt (aWrappedScore / Mathf.Pow (3, aGridRow * MAX_SIDEUNITS + aGridCol)) % 3);
				}
			}
		}
	}

	protected virtual void SetUnits() {
		if (MyUnitSensor != null) {
			MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];

			GameObject aGoOrigin = MyUnitSensor;
			for (int x = 0; x < MAX_SIDEUNITS; x++) {
				for (int y = 0; y < MAX_SIDEUNITS; y++) {
					GameObject aGo = Instantiate (aGoOrigin, aGoOrigin.transform.position, Quaternion.identity);
					aGo.transform.SetParent (MyPlatform.transform);
					Vector3 aScale = Vector3.one;
					// Applied after parenting, so the scale is relative to the platform and each
					// cell spans a MAX_SIDEUNITS-th of it along x and y.
					aScale = new Vector3 (aScale.x / MAX_SIDEUNITS, aScale.y / MAX_SIDEUNITS, aScale.z);
					aGo.transform.localScale = aScale;
					Vector3 aPosition = aGo.transform.position;
					aPosition = new Vector3 (aPosition.x, aPosition.y, MyPlatform.transform.position.z - 1); // -1 = to the camera
					// Steps the clone one cell size per index, adds half a cell to reach its
					// centre, then subtracts half the platform. When the template sits at the
					// platform's centre, the cells tile outward from the platform's lower-left
					// corner.
					aPosition = new Vector3 (
						aPosition.x + x * aGo.GetComponent<Renderer> ().bounds.size.x,
						aPosition.y + y * aGo.GetComponent<Renderer> ().bounds.size.y,
						aPosition.z);
					aPosition = new Vector3 (
						aPosition.x + 0.5f * aGo.GetComponent<Renderer> ().bounds.size.x,
						aPosition.y + 0.5f * aGo.GetComponent<Renderer> ().bounds.size.y,
						aPosition.z);
					aPosition = new Vector3 (
						aPosition.x + MyPlatform.GetComponent<Renderer> ().bounds.size.x * -0.5f,
						aPosition.y + MyPlatform.GetComponent<Renderer> ().bounds.size.y * -0.5f,
						aPosition.z);
					aGo.transform.position = aPosition;
					aGo.GetComponent<Renderer> ().enabled = true;

					Color aColor = Color.white;
					// Colour uses the same index x*2+y as the digit position in SetTapDown, so
					// red, yellow, green and blue mark digits 0 to 3 of the base-3 score.
					if ((x * 2 + y * 1) % 4 == 0) {
						aColor = Color.red;
					}
					if ((x * 2 + y * 1) % 4 == 1) {
						aColor = Color.yellow;
					}
					if ((x * 2 + y * 1) % 4 == 2) {
						aColor = Color.green;
					}
					if ((x * 2 + y * 1) % 4 == 3) {
						aColor = Color.blue;
					}
					aGo.GetComponent<Renderer> ().material.SetColor ("_Color", aColor);
					// Both labels show 0 until the first scoring tap rewrites them.
					aGo.transform.Find ("New Text").gameObject.GetComponent<TextMesh> ().text = "" + 0;
					aGo.transform.Find (GetModuleName () + " Unit Sensor Counter").gameObject.GetComponent<TextMesh> ().text = "" + 0;

					MyGrid [x, y] = aGo;
				}
			}
		}
	}

	protected override JSONClass GetLangList() {
		JSONClass aList = base.GetLangList ();

		System.Collections.IEnumerator aKeys = aList.GetEnumerator ();
		while(aKeys.MoveNext()){
			string aLangKey = ((KeyValuePair<string, JSONNode>)aKeys.Current).Key;

			// Every language first gets empty strings for the four keys; only English is then
			// filled in, so other languages show blanks.
			aList [aLangKey+""] [LANGKEY_INSTRUCTIONS] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_TIMER] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_SCORE] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_ENDINGNOTICE] = new JSONData ("");

			if (aLangKey.Equals(PROPERTYKEY_ENGLISH)) {
				// The first instruction line is the module's own name entry taken from the base
				// list.
				aList [aLangKey+""] [LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", aList [aLangKey+""] [GetModuleName ()+""].Value, "Tap To Play.", "Goal: Taps\r\nto score.");
				aList [aLangKey+""] [LANGKEY_TIMER].Value = "Timer";
				aList [aLangKey+""] [LANGKEY_SCORE].Value = "Score";
				aList [aLangKey+""] [LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}

		return aList;
	}
}
