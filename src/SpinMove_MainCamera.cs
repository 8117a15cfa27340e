/*
 * Spins a player object with a two-finger twist. While MyFlagStarted holds, SetTapStart clears the
 * finger table and passes every touch of each frame to SetTouch. SetTouch keeps each finger's last
 * and current position as text, starts play on a touch made in the ready state, and calls
 * SetPlayerSpin on every stationary or moving touch. SetPlayerSpin turns the change in the line
 * between two fingers into a torque impulse, and SetUpdate pins the player to the platform's
 * position each frame so it turns in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;


public class SpinMove_MainCamera : GameTemplate_MainCamera {


	/// <summary>
	/// Per-finger keys for the previous and newest positions, both stored as Vector2 text.
	/// </summary>
	protected const string PROPERTYKEY_TOUCHMOVEPOSLAST = "touchmoveposlast";
	protected const string PROPERTYKEY_TOUCHMOVEPOSCURRENT = "touchmoveposcurrent";



	
	public SpinMove_MainCamera () {
	}

	
	protected GameObject MyPlatform {
		get;
		set;
	}


	protected GameObject MyTarget {
		get;
		set;
	}

	protected GameObject MyPlayer {
		get;
		set;
	}


	/// <summary>
	/// Maps finger id (as text) to an object holding the two position keys; the entry is created on
	/// Began and removed on end or cancel.
	/// </summary>
	protected JSONClass MyFingerIds {
		get;
		set;
	}


	protected string MyString {
		get;
		set;
	}




	void Start () {
		SetStart();
	}
	
	
	
	void Update () {
		SetUpdate();
	}



	
	protected override string GetModuleName () {
		return GAMEITEM_SPINMOVE;
	}



	protected override void SetGameObjects () {
		base.SetGameObjects();

		if (MyPlatform == null) {
			MyPlatform = GameObject.Find(GetModuleName() + " Platform");
		}
		
		if (MyTarget == null) {
			MyTarget = GameObject.Find(GetModuleName() + " Target");
		}
		
		if (MyPlayer == null) {
			MyPlayer = GameObject.Find(GetModuleName() + " Player");
		}
	}



	/// <summary>
	/// Clears target clones from an earlier run, hides the platform and target templates, and
	/// readies the player: a Rigidbody is added if missing, and the player ends up dynamic under
	/// gravity, yellow, with shadows off for it and its child Quad.
	/// </summary>
	protected override void SetItemsCustomise () {
		DestroyByPrefix(GetModuleName() + " Target(Clone)");

		GameObject aGO;
		if (MyPlatform != null) {
			aGO = MyPlatform;
			aGO.GetComponent <Renderer>().enabled = false;
		}

		if (MyGameMessage != null) {
			aGO = MyGameMessage;
			aGO.GetComponent <Renderer>().material.SetColor("_Color", Color.gray);
		}


		if (MyTarget != null) {
			aGO = MyTarget;
			aGO.GetComponent <Renderer>().enabled = false;
		}

		if (MyPlayer != null) {
			aGO = MyPlayer;
			if (aGO.GetComponent <Rigidbody>() == null) {
				aGO.AddComponent <Rigidbody>();
			}
			aGO.GetComponent <Rigidbody>().useGravity = false;
			aGO.GetComponent <Rigidbody>().isKinematic = true ;
			aGO.GetComponent <Rigidbody>().useGravity = true;
			aGO.GetComponent <Rigidbody>().isKinematic = false;

			aGO.GetComponent <Renderer>().material.SetColor("_Color", Color.yellow);
			aGO.GetComponent <Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			aGO.transform.Find("Quad").gameObject.GetComponent <Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
	}



	/// <summary>
	/// As in the other games, every language's four entries are cleared and only English is filled.
	/// </summary>
	protected override JSONClass GetLangList () {

		JSONClass aJC = base.GetLangList();

		IEnumerator aJSONEnum = aJC.GetEnumerator();
		while (aJSONEnum.MoveNext()) {
			string aKey = ((KeyValuePair<string, JSONNode>) aJSONEnum.Current).Key;

			aJC[string.Empty + aKey][LANGKEY_INSTRUCTIONS] = new JSONData(string.Empty);
			aJC[string.Empty + aKey][LANGKEY_TIMER] = new JSONData(string.Empty);
			aJC[string.Empty + aKey][LANGKEY_SCORE] = new JSONData(string.Empty);
			aJC[string.Empty + aKey][LANGKEY_ENDINGNOTICE] = new JSONData(string.Empty);
			
			if (aKey.Equals(PROPERTYKEY_ENGLISH)) {
				aJC[string.Empty + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", string.Empty + aJC[string.Empty + aKey][string.Empty + GetModuleName()].Value, "Tap To Play.", "Goal: Two\r\nFinger Spin.");
				
				aJC[string.Empty + aKey][LANGKEY_TIMER].Value = "Timer";
				aJC[string.Empty + aKey][LANGKEY_SCORE].Value = "Score";
				aJC[string.Empty + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
		
		return aJC;
	}



	protected override IEnumerator SetTapStart () {
		MyFingerIds = JSONNode.Parse("{}") as JSONClass;

		while (MyFlagStarted) {
			
			foreach (Touch aTouch in Input.touches) {
				SetTouch(aTouch);
			}
			
			yield return null;
		}
	}



	protected virtual void SetTouch (Touch aTouch) {
		if (aTouch.phase.Equals(TouchPhase.Began)) {
			// A new entry starts with last equal to current, so a finger's first move is measured
			// from where it went down.
			MyFingerIds[string.Empty + aTouch.fingerId] = new JSONClass();
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT] = new JSONData(string.Empty);
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value = string.Empty + aTouch.position.ToString();
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST] = new JSONData(string.Empty);
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST].Value = string.Empty + MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value;

			// A touch made while ready starts play; later touches leave the state alone.
			if (MyGameState.Equals(GAMESTATE_READY)) {
				MyGameState = GAMESTATE_PLAYING;
			}
		}
		
		ArrayList aPhases = new ArrayList();
		aPhases.Add(TouchPhase.Stationary);
		aPhases.Add(TouchPhase.Moved);
		if (aPhases.Contains(aTouch.phase)) {
			// Current is copied into last before the new position is written, so the pair always
			// spans this finger's latest step.
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST] = new JSONData(string.Empty);
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSLAST].Value = string.Empty + MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value;

			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT] = new JSONData(string.Empty);
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value = string.Empty + aTouch.position.ToString();

			// Runs once per stationary or moving touch, so with two fingers down it runs twice a
			// frame, the first time before the second finger's entry has been updated.
			SetPlayerSpin();
		}

		if (aTouch.phase.Equals(TouchPhase.Ended) || aTouch.phase.Equals(TouchPhase.Canceled)) {
			MyFingerIds.Remove(string.Empty + aTouch.fingerId);
		}
	}



	/// <summary>
	/// Builds the status text from the upper-cased timer and score labels with floored values, then
	/// MyString on its own line, such as "TIMER : 12\r\nSCORE : 30\r\n" followed by the string.
	/// </summary>
	protected override string GetGameStatus () {
		string aStatus = string.Empty;

		aStatus = aStatus + string.Empty + string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_TIMER].Value.ToUpper(), Mathf.FloorToInt(MyPlayingTimer))
				+ string.Format("{0} : {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_SCORE].Value.ToUpper(), Mathf.FloorToInt(MyPlayingScore))
				+ string.Format("{0}\r\n", string.Empty + MyString)
				+ string.Empty;

		return aStatus;
	}



	/// <summary>
	/// Needs two fingers: the loop gathers the first finger, then on the second iteration computes
	/// the turn of the line from the first finger to the second, and breaks. With one finger the
	/// angle stays 0 and the torque is zero.
	/// </summary>
	protected virtual void SetPlayerSpin () {
		Vector3 aVec = Vector3.zero;
		GameObject aGO;
		float aAngle = 0;
		IEnumerator aEnum;
		string aKey;
		ArrayList aMoveCurrentStack = new ArrayList();
		ArrayList aMoveLastStack = new ArrayList();
		
		aEnum = MyFingerIds.GetEnumerator();
		while (aEnum.MoveNext()) {
			// aLineLast holds the line between the fingers' last positions and aLineCurrent the
			// line between their current ones.
			if (aMoveCurrentStack.Count >= 1) {
				// Any fingers past the first two that the enumerator yields are ignored.
				aKey = ((KeyValuePair<string, JSONNode>) aEnum.Current).Key;
				// The arguments 0 and 1 pick the x and y parts out of the stored position text.
				Vector2 aLineLast = new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value, 0)), float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value, 1)))
					- new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aMoveLastStack[0] as string, 0)), float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aMoveLastStack[0] as string, 1)));
				Vector2 aLineCurrent = new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value, 0)), float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value, 1)))
					- new Vector2(float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aMoveCurrentStack[0] as string, 0)), float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aMoveCurrentStack[0] as string, 1)));
				// Vector2.Angle is unsigned (0 to 180), and the sign of the 2D cross product makes
				// a counter-clockwise turn positive. For example, last (1,0) and current (0,1)
				// give 90 degrees and a cross of 1, so +90.
				aAngle = Vector2.Angle(aLineLast,  aLineCurrent);
				aAngle *= Mathf.Sign(aLineLast.x * aLineCurrent.y - aLineLast.y * aLineCurrent.x);
				break;
			}
			aKey = ((KeyValuePair<string, JSONNode>) aEnum.Current).Key;
			
			aMoveLastStack.Add (string.Empty + MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSLAST].Value);
			aMoveCurrentStack.Add (string.Empty + MyFingerIds[string.Empty + aKey][PROPERTYKEY_TOUCHMOVEPOSCURRENT].Value);
		}

		aGO = MyPlayer;
		// The impulse is transform.forward scaled by 10 per degree and applied as a relative
		// (local-space) torque, so +90 degrees gives a vector of length 900.
		aVec = aGO.transform.forward * 10 * aAngle;
		aGO.GetComponent<Rigidbody>().AddRelativeTorque(aVec, ForceMode.Impulse);
	}



	/// <summary>
	/// Snaps the player to the platform's position every frame after the base update, so physics
	/// can only turn it.
	/// </summary>
	protected override void SetUpdate () {
		base.SetUpdate();
		if (MyPlayer != null) {
			Vector3 aPos = MyPlatform.transform.position;
			aPos = new Vector3(aPos.x, aPos.y, MyPlatform.transform.position.z);
			MyPlayer.transform.position = aPos;
		}
	}
}
