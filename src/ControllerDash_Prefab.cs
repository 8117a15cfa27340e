/*
 * Keeps a live table of the fingers on the screen, keyed by finger id as text, each holding its
 * latest position. SetTapStart clears the table and, while MyFlagStarted holds, passes every touch
 * of each frame to SetTouch, which records the position of stationary or moving fingers and
 * removes fingers that lift. SetItems fixes the language to English, and SetUpdate only refreshes
 * the scene objects.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;


public class ControllerDash_Prefab : GameTemplate_MainCamera {


	public const string FIELDKEY_CONTROLLERUP = "Controller Up";
	public const string FIELDKEY_CONTROLLERDOWN = "Controller Down";
	public const string FIELDKEY_CONTROLLERLEFT = "Controller Left";
	public const string FIELDKEY_CONTROLLERRIGHT = "Controller Right";



	public ControllerDash_Prefab () {

	}



	public JSONClass MyFingerIds {
		get;
		set;
	}



	void Start () {
		SetStart();
	}



	void Update () {
		SetUpdate();
	}



	protected override void SetItems () {
		SetGameObjects();
		MyLang = PROPERTYKEY_ENGLISH;
	}



	protected override IEnumerator SetPlayingTimerStart () {
		yield return null;
	}



	protected override void SetUpdate () {
		SetGameObjects();
	}



	protected override IEnumerator SetTapStart () {
		MyFingerIds = JSONNode.Parse("{}") as JSONClass;

		while (MyFlagStarted) {
			
			foreach (Touch aTouch in Input.touches) {
				SetTouch(aTouch);
			}
			
			// Touches are polled once per frame, as each frame has its own touches.
			yield return null;
		}
	}



	protected virtual void SetTouch (Touch aTouch) {
		if (aTouch.phase.Equals(TouchPhase.Began)) {
		}
		
		ArrayList aPhases = new ArrayList();
		aPhases.Add(TouchPhase.Stationary);
		aPhases.Add(TouchPhase.Moved);
		if (aPhases.Contains(aTouch.phase)) {
			// Overwritten on every stationary or moving frame with the Vector2 text, such as
			// "(120.0, 340.0)"; a Began touch writes nothing, so a finger first appears on its
			// next frame.
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHPOS] = new JSONData(string.Empty);
			MyFingerIds[string.Empty + aTouch.fingerId][PROPERTYKEY_TOUCHPOS].Value = string.Empty + aTouch.position;
		}
		
		if (aTouch.phase.Equals(TouchPhase.Ended) || aTouch.phase.Equals(TouchPhase.Canceled)) {
			// Fingers that end or are cancelled are dropped.
			MyFingerIds.Remove(string.Empty + aTouch.fingerId);
		}
	}



	
	public const string PROPERTYKEY_TOUCHPOS = "touchpos";
}
