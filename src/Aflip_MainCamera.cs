/*
 * Runs a hidden-card search on an 11×11 grid: one random card holds '0', nearby cards show their
 * step distance to it, and flipping the '0' card ends the game. SetItemsCustomise prepares the
 * template card and the platform, then calls SetUnits, which clones the grid into MyGrid and
 * numbers it. SetTapHold starts a flip by writing '1' into a card's 'Unit Card Flipping' text.
 * SetUpdate turns every card whose flag is non-empty, and the SetCardFlipStart coroutine clears
 * the flag after two seconds. The score is kept equal to the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

using Math = System.Math;

public class Aflip_MainCamera : GameTemplate_MainCamera {
	// Static Variables
	protected const int MAX_SIDEUNITS = 11;
	/// <summary>
	/// Text of the target card; starting a flip on a card whose text equals this ends the game.
	/// </summary>
	protected const string DIGIT_ORIGIN = "0";

	// Constructors
	public Aflip_MainCamera() {

	}

	// Objects

	// Variables
	protected GameObject MyUnitSensor { get; set; }
	protected GameObject MyPlatform { get; set; }
	/// <summary>
	/// Filled by SetUnits as [x, y]; each entry is a sensor clone whose child 'Unit Card' holds the
	/// label and the flip flag.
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
		return GAMEITEM_AFLIP;
	}

	protected override void SetGameObjects() {
		base.SetGameObjects ();

		if (MyUnitSensor == null) {
			MyUnitSensor = GameObject.Find (GetModuleName () + " Unit Sensor");
		}
		if (MyPlatform == null) {
			MyPlatform = GameObject.Find (GetModuleName () + " Platform");
		}
	}

	protected override void SetItemsCustomise() {
		// Destroy Prefabs
		DestroyByPrefix (MyUnitSensor.name + "(Clone)");

		GameObject aGo;
		Vector3 aScale;

		// Game Item 'Normal Card'
		if (MyUnitSensor != null) {
			aGo = MyUnitSensor.transform.Find (GetModuleName () + " Unit Card").gameObject;
			aGo.GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			// bug fix for Android, 錯誤訊息 'shader can not find in android'
			aGo = MyUnitSensor.transform.Find (GetModuleName () + " Unit Card/New Text").gameObject;
			// Gives the card's TextMesh the built-in Arial font. Its atlas texture is bound first
			// to the renderer's own first material, if there is one, and then to the shared
			// material.
			if (aGo.GetComponent<Renderer> ().materials.Length > 0) {
				Font aFont = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
				aGo.GetComponent<TextMesh> ().font = aFont;
				aGo.GetComponent<Renderer> ().materials [0].SetTexture ("_MainTex", aFont.material.mainTexture);
			}
			Font aArialFont = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
			aGo.GetComponent<TextMesh> ().font = aArialFont;
			aGo.GetComponent<Renderer> ().sharedMaterial.SetTexture ("_MainTex", aArialFont.material.mainTexture);
		}

		// Game Item 'Normal Card Platform'
		if (MyPlatform != null) {
			aGo = MyPlatform;
			aScale = Vector3.one;
			// Squares the platform to the shorter side of the visible area, using twice the
			// orthographic size for height and height times aspect for width.
			aScale = new Vector3 (aScale.x, gameObject.GetComponent<Camera> ().orthographicSize * 2, aScale.z);
			aScale = new Vector3 (aScale.y * ((float)Screen.width / (float)Screen.height), aScale.y, aScale.z);
			float aScaleMinimum = Mathf.Min (aScale.x, aScale.y);
			aScale = new Vector3 (aScaleMinimum, aScaleMinimum, aScale.z);
			aGo.transform.localScale = aScale;
			aGo.GetComponent<Renderer> ().material.SetColor ("_Color", Color.green);

			SetUnits ();
		}

		// Game Message
		if (MyGameMessage != null) {
			MyGameMessage.GetComponent<Renderer> ().material.SetColor ("_Color", Color.black);
		}
	}

	protected override void SetTapHold(Vector3 aTapPos) {
		Vector3 aRayOrigin = new Vector3 (aTapPos.x, aTapPos.y, 0);
		Ray aRay = this.gameObject.GetComponent<Camera> ().ScreenPointToRay (aRayOrigin);
		RaycastHit[] aRaycastHit = Physics.RaycastAll(aRay,Mathf.Infinity);
		foreach(RaycastHit aHit in aRaycastHit){
			GameObject aGoHit = aHit.collider.gameObject;

			// Flip Up
			if (aGoHit.name.StartsWith (MyUnitSensor.name + "(Clone)")) {
				GameObject aGo = aHit.collider.gameObject.transform.Find (GetModuleName() + " Unit Card").gameObject;
				// A card already flipping is ignored, so each card runs one flip coroutine at a
				// time, and no flip starts outside the playing state.
				if (MyGameState.Equals (GAMESTATE_PLAYING) && !IsCardFlipping (aGo)) {
					// This non-empty text is the flag that IsCardFlipping and SetUpdate read.
					aGo.transform.Find (GetModuleName() + " Unit Card Flipping").gameObject.GetComponent<TextMesh> ().text = "1";
					StartCoroutine (SetCardFlipStart (aGo));
				}
			}
		}
	}

	private IEnumerator SetCardFlipStart(GameObject aGo) {
		int aTimer = 0;
		// The end check runs as soon as the flip starts, before the card has turned.
		if (aGo.transform.Find ("New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals (DIGIT_ORIGIN)) {
			MyGameState = GAMESTATE_ENDED;
		}

		// With aTimer at 0 this waits two one-second steps, while SetUpdate rotates the card 10
		// degrees each frame.
		for (int i = 0; i < aTimer + 2; i++) {
			yield return new WaitForSeconds (1f);
		}

		// Resetting to identity undoes the spin at whatever angle it reached; clearing the flag
		// then stops SetUpdate from turning it further.
		aGo.transform.rotation = Quaternion.identity;
		aGo.transform.Find (GetModuleName() + " Unit Card Flipping").gameObject.GetComponent<TextMesh> ().text = "";

		yield return null;
	}

	protected override void SetUpdate() {
		base.SetUpdate ();

		// Card Flip
		ArrayList aGameObjects = GetGameObjectsByPrefix (GetModuleName () + " Unit Sensor(Clone)");
		for (int i = 0; i < aGameObjects.Count; i++) {
			// The 10-degree step is applied per frame, so spin speed follows the frame rate.
			GameObject aGo = (aGameObjects [i] as GameObject).transform.Find (GetModuleName () + " Unit Card").gameObject;
			if (IsCardFlipping (aGo)) {
				aGo.transform.RotateAround (aGo.transform.position, aGo.transform.right, 10);
			}
		}

		// Score
		if (MyPlayingScore != MyPlayingTimer) {
			MyPlayingScore = MyPlayingTimer;
		}
	}

	protected bool IsCardFlipping(
		GameObject aGo
	){
		// A card counts as flipping while its flag text, trimmed, is non-empty.
		return !aGo.transform.Find (GetModuleName() + " Unit Card Flipping").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("");
	}

	protected virtual void SetUnits() {
		// Random.Range with int bounds excludes the upper bound, so both coordinates fall in
		// 0..10.
		Vector2 aRandPos = new Vector2 (Random.Range (0, MAX_SIDEUNITS), Random.Range (0, MAX_SIDEUNITS));
		if (MyUnitSensor != null) {
			MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];

			GameObject aGoOrigin = MyUnitSensor;
			for (int x = 0; x < MAX_SIDEUNITS; x++) {
				for (int y = 0; y < MAX_SIDEUNITS; y++) {
					GameObject aGo = Instantiate (aGoOrigin, aGoOrigin.transform.position, Quaternion.identity);
					aGo.transform.SetParent (MyPlatform.transform);
					Vector3 aScale = Vector3.one;
					// Applied after parenting, so each card is an eleventh of the platform along x
					// and y.
					aScale = new Vector3 (aScale.x / MAX_SIDEUNITS, aScale.y / MAX_SIDEUNITS, aScale.z);
					aGo.transform.localScale = aScale;
					Vector3 aPosition = aGo.transform.position;
					aPosition = new Vector3 (aPosition.x, aPosition.y, MyPlatform.transform.position.z - 1); // -1 = to the camera
					// Steps one card size per index, adds half a card to reach its centre, then
					// subtracts half the platform, tiling from the platform's lower-left corner
					// when the template sits at its centre.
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

					if (x == aRandPos.x && y == aRandPos.y) {
						// Only the chosen cell is labelled '0'; the numbering pass below spreads
						// outward from it.
						aGo.transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text = "" + DIGIT_ORIGIN;
					}
					MyGrid [x, y] = aGo;
				}
			}

			// BFS
			for (int i = 0; i < Mathf.FloorToInt(MAX_SIDEUNITS / 2f); i++) {
				for (int x = 0; x < MAX_SIDEUNITS; x++) {
					for (int y = 0; y < MAX_SIDEUNITS; y++) {
						if (MyGrid [Mathf.Clamp (x, 0, MAX_SIDEUNITS - 1), Mathf.Clamp (y, 0, MAX_SIDEUNITS - 1)].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("#")) {
							Color aColor = Color.black;
							MyGrid [x, y].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<Renderer> ().materials [0].color = aColor;

							// At the border the clamped index points back at the cell itself,
							// which still shows '#' and so never matches a digit.
							if (MyGrid [Mathf.Clamp (x-1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp (y, 0, MAX_SIDEUNITS - 1)].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("" + (i)) ||
							    MyGrid [Mathf.Clamp (x+1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp (y, 0, MAX_SIDEUNITS - 1)].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("" + (i)) ||
							    MyGrid [Mathf.Clamp (x, 0, MAX_SIDEUNITS - 1), Mathf.Clamp (y-1, 0, MAX_SIDEUNITS - 1)].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("" + (i)) ||
							    MyGrid [Mathf.Clamp (x, 0, MAX_SIDEUNITS - 1), Mathf.Clamp (y+1, 0, MAX_SIDEUNITS - 1)].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text.Trim ().Equals ("" + (i))) {
								MyGrid [x, y].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<TextMesh> ().text = "" + (i + 1);
								// Shade fades with distance: pass 0 gives white for label 1, and
								// pass 4 gives about 0.27 grey for label 5.
								aColor = new Color (1f - i / 5.5f, 1f - i / 5.5f, 1f - i / 5.5f);
								MyGrid [x, y].transform.Find (GetModuleName () + " Unit Card/New Text").gameObject.GetComponent<Renderer> ().materials [0].color = aColor;
							}
						}
					}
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
			// filled in.
			aList [aLangKey+""] [LANGKEY_INSTRUCTIONS] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_TIMER] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_SCORE] = new JSONData ("");
			aList [aLangKey+""] [LANGKEY_ENDINGNOTICE] = new JSONData ("");

			if (aLangKey.Equals(PROPERTYKEY_ENGLISH)) {
				// The goal line names '0', the same text as DIGIT_ORIGIN that ends the game when
				// flipped.
				aList [aLangKey+""] [LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\nGoal: Find '{2}'", aList [aLangKey+""] [GetModuleName ()+""].Value, "Tap To Play.", "0");
				aList [aLangKey+""] [LANGKEY_TIMER].Value = "Timer";
				aList [aLangKey+""] [LANGKEY_SCORE].Value = "Score";
				aList [aLangKey+""] [LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}

		return aList;
	}
}
