/*
 * Runs a top-down cue game: a ball cloned from a target template drops onto a square platform, and
 * the player aims a cue by holding a tap on the platform, then releases to strike. SetGameObjects
 * finds the platform, target template, cue and a second camera by name. SetItemsCustomise sizes
 * and colours them, makes the cue a kinematic body, points this camera straight down and
 * deactivates the other camera. Each frame, SetUpdate calls SetTargetsSpawn, which keeps a ball in
 * play during the playing state. The CueSport_Target component added to the ball calls
 * SetScoreIncrement and destroys the ball, after which a new one spawns.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class CueSport_MainCamera : GameTemplate_MainCamera
{
	protected GameObject MyPlatform{set;get;}
	protected GameObject MyTarget{set;get;}
	protected GameObject MyPlayer{set;get;}
	protected GameObject MyGameCamera{set;get;}
	
	//------------------------------------------//
	
	// Use this for initialization.
	void Start()
	{
		SetStart();	
	}
	
	// Update is called once per frame
	void Update()
	{
		SetUpdate();
	}

	protected override string GetModuleName()
	{
		return GAMEITEM_CUESPORT;
	}
	
	protected override void SetGameObjects()
	{
		base.SetGameObjects();
		
		if(MyPlatform == null)
		{
			MyPlatform = GameObject.Find(GetModuleName() + " " + "Platform");
		}
		if(MyTarget == null)
		{
			MyTarget = GameObject.Find(GetModuleName() + " " + "Target");
		}
		if(MyPlayer == null)
		{
			MyPlayer = GameObject.Find(GetModuleName() + " " + "Player");
		}
		if(MyGameCamera == null)
		{
			MyGameCamera = GameObject.Find(GetModuleName() + " " + "Game Camera");
		}
	}
	
	protected override void SetItemsCustomise()
	{
		// Clears target clones from an earlier setup; SetTargetsSpawn and the tap handlers look up
		// the same clone name.
		DestroyByPrefix(GetModuleName() + " " + "Target" + "(Clone)");
		
		if(MyPlatform != null)
		{
			GameObject aGameObject = MyPlatform;
			aGameObject.GetComponent<Renderer>().enabled = true;
			Vector3 aGameObjectVector3 = aGameObject.transform.localScale;
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x, gameObject.GetComponent<Camera>().orthographicSize * 2, aGameObjectVector3.z);
			// The x and y scales both become twice the orthographic size, the full view height, so
			// a size of 5 gives 10 by 10.
			aGameObjectVector3 = new Vector3(aGameObjectVector3.y, aGameObjectVector3.y, aGameObjectVector3.z);
			aGameObject.transform.localScale = aGameObjectVector3;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
		}
		
		if(MyGameMessage != null)
		{
			GameObject aGameObject = MyGameMessage;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.gray);
		}
		
		if(MyTarget != null)
		{
			GameObject aGameObject = MyTarget;
			aGameObject.GetComponent<Renderer>().enabled = true;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			aGameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		
		if(MyPlayer != null)
		{
			GameObject aGameObject = MyPlayer;
			// The cue is kinematic and ignores gravity, so it moves only where SetTapHold puts it
			// but can still push the dynamic ball.
			if(aGameObject.GetComponent<Rigidbody>() == null)
			{
				aGameObject.AddComponent<Rigidbody>();
			}
			aGameObject.GetComponent<Rigidbody>().useGravity = false;
			aGameObject.GetComponent<Rigidbody>().isKinematic = true;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
			aGameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
			Vector3 aGameObjectVector3 = aGameObject.transform.localScale;
			aGameObjectVector3 = Vector3.one;
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y, aGameObjectVector3.z);
			// The drawn cue is 0.1 by 2 by 0.1 in local scale.
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x * 0.1f, aGameObjectVector3.y * 2f, aGameObjectVector3.z * 0.1f);
			aGameObject.transform.localScale = aGameObjectVector3;
			
			if(aGameObject.GetComponent<BoxCollider>() == null)
			{
				aGameObject.AddComponent<BoxCollider>();
			}
			aGameObjectVector3 = Vector3.one;
			// The collider's local size is multiplied by the cue's scale, so 10 by 2 by 10 here
			// becomes 1 by 4 by 1. This gives the cue a wider striking face than its thin drawn
			// shape.
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x * 10f, aGameObjectVector3.y * 2f, aGameObjectVector3.z * 10f);
			aGameObject.GetComponent<BoxCollider>().size = aGameObjectVector3;
		}
		
		if(gameObject != null)
		{
			GameObject aGameObject = gameObject;
			Vector3 aGameObjectVector3 = aGameObject.transform.eulerAngles;
			// A pitch of 90 degrees turns the camera's forward straight down the world y axis and
			// keeps its yaw and roll.
			aGameObjectVector3 = new Vector3(90f, aGameObjectVector3.y, aGameObjectVector3.z);
			aGameObject.transform.eulerAngles = aGameObjectVector3;
		}
		
		if(MyGameMenu != null)
		{
			Vector3 aGameObjectVector3 = MyGameMenu.transform.position;
			// Raises the menu by half the screen height in its own position units.
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y + Screen.height * 0.5f, aGameObjectVector3.z);
			MyGameMenu.transform.position = aGameObjectVector3;
			
			ArrayList aList = GetGameObjectsByPrefix("Button(Clone)");
			for (int aI = 0; aI < aList.Count; aI++)
			{
				GameObject aGameObject = aList[aI] as GameObject;
				Vector2 aGameObjectVector2 = aGameObject.GetComponent<RectTransform>().sizeDelta;
				// Each button becomes a square of its shorter side and moves along z by a quarter
				// of that side: 200 by 80 becomes 80 by 80 and shifts by 20.
				aGameObjectVector2 = new Vector2(Mathf.Min(aGameObjectVector2.x, aGameObjectVector2.y), Mathf.Min(aGameObjectVector2.x, aGameObjectVector2.y));
				aGameObject.GetComponent<RectTransform>().sizeDelta = aGameObjectVector2;
				aGameObjectVector3 = aGameObject.GetComponent<RectTransform>().position;
				aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y, aGameObjectVector3.z+(aGameObjectVector2.y * 0.25f));
				aGameObject.GetComponent<RectTransform>().position = aGameObjectVector3;
			}
		}
		
		if(MyGameCamera != null)
		{
			GameObject aGameObject = MyGameCamera;
			// Only this camera stays active for play.
			aGameObject.SetActive(false);
		}
	}

	protected override JSONClass GetLangList()
	{
        JSONClass aList = base.GetLangList();
		IEnumerator aEnum = aList.GetEnumerator();
		while (aEnum.MoveNext())
		{
            string aKey = ((KeyValuePair<string, JSONNode>)aEnum.Current).Key;
			aList["" + aKey][LANGKEY_INSTRUCTIONS] = new JSONData("" + "");
			aList["" + aKey][LANGKEY_TIMER] = new JSONData("" + "");
			aList["" + aKey][LANGKEY_SCORE] = new JSONData("" + "");
            aList["" + aKey][LANGKEY_ENDINGNOTICE] = new JSONData("" + "");
			if(aKey.Equals(PROPERTYKEY_ENGLISH))
			{
				aList["" + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", aList["" + aKey]["" + GetModuleName()].Value, "Tap To Play.", "Goal: Hit Ball\r\nTo Target.");
				aList["" + aKey][LANGKEY_TIMER].Value = "Timer";
				aList["" + aKey][LANGKEY_SCORE].Value = "Score";
				aList["" + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
        return aList;
	}

	/// <summary>
	/// Public so that the ball's CueSport_Target can award points; each call adds 10.
	/// </summary>
	public virtual void SetScoreIncrement()
	{
		MyPlayingScore += 10;
	}
	
	/// <summary>
	/// Spawns a ball only in the playing state and only when GameObject.Find returns no clone of
	/// the template. MyTarget, MyPlatform and MyPlayer are used here without null checks.
	/// </summary>
	protected virtual void SetTargetsSpawn()
	{
		if(!MyGameState.Equals(GAMESTATE_PLAYING))
		{
			return;
		}
		GameObject aGameObjectByName = GameObject.Find(MyTarget.name + "(Clone)");
		if(aGameObjectByName != null)
		{
			return;
		}
		GameObject aGameObject = MyTarget;
		GameObject aGameObjectClone;
		aGameObjectClone = Instantiate(aGameObject,aGameObject.transform.position,aGameObject.transform.rotation);
		Vector3 aGameObjectVector3 = MyPlatform.transform.position;
		// The ball starts above the platform's centre, raised by half the template's height, and
		// then falls under gravity.
		aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y + MyTarget.GetComponent<Renderer>().bounds.size.y * 0.5f, aGameObjectVector3.z);
		aGameObjectClone.transform.position = aGameObjectVector3;
		aGameObjectVector3 = aGameObjectClone.transform.position;
		// Places the cue behind the ball by one cue depth along -z, with the depth taken from its
		// renderer bounds.
		aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y, aGameObjectVector3.z + MyPlayer.GetComponent<Renderer>().bounds.size.z * -1);
		MyPlayer.transform.position = aGameObjectVector3;
		
		if(aGameObjectClone.GetComponent<Rigidbody>() == null)
		{
			aGameObjectClone.AddComponent<Rigidbody>();
		}
		aGameObjectClone.GetComponent<Rigidbody>().useGravity = true;
		aGameObjectClone.GetComponent<Rigidbody>().isKinematic = false;
		// The new ball starts at rest.
		aGameObjectClone.GetComponent<Rigidbody>().velocity=Vector3.zero;
		aGameObjectClone.GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
		// This component handles the ball's collisions, its scoring and its removal.
		if(aGameObjectClone.GetComponent<CueSport_Target>() == null)
		{
			aGameObjectClone.AddComponent<CueSport_Target>();
		}
	}
	
	protected override void SetUpdate()
	{
		base.SetUpdate();
		// Runs after the base update every frame, so a ball destroyed in one frame is replaced in
		// a later one.
		SetTargetsSpawn();
	}

	/// <summary>
	/// While a tap is held over the platform and a ball exists, the cue jumps to the hit point and
	/// is aimed at the ball.
	/// </summary>
	protected override void SetTapHold(Vector3 aTapPos)
	{
		Vector3 aScreenPoint = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aScreenPoint);
		RaycastHit[] aHits = Physics.RaycastAll(aRay, Mathf.Infinity);
		foreach (RaycastHit aHit in aHits)
		{
			if(aHit.collider.gameObject.Equals(MyPlatform))
			{
				GameObject aGameObjectByName = GameObject.Find(GetModuleName() + " " + "Target" + "(Clone)");
				if(aGameObjectByName != null)
				{
					MyPlayer.transform.position = aHit.point;
					Vector3 aTargetVector3 = aGameObjectByName.transform.position;
					// Aims at the ball at the cue's own height, so the cue turns only
					// horizontally.
					aTargetVector3 = new Vector3(aTargetVector3.x, MyPlayer.transform.position.y, aTargetVector3.z);
					MyPlayer.transform.LookAt(aTargetVector3);
					// LookAt points the cue's forward at the ball. Turning 90 degrees about its
					// right axis brings the long up axis onto that line and points the forward
					// axis down.
					MyPlayer.transform.RotateAround(MyPlayer.transform.position, MyPlayer.transform.right, 90);
				}
			}
		}
	}
	
	/// <summary>
	/// A release anywhere strikes the ball; the tap position is not used.
	/// </summary>
	protected override void SetTapUp(Vector3 aTapPos)
	{
		if(MyPlayer == null)
		{
			return;
		}
		
		GameObject aGameObject = GameObject.Find(GetModuleName() + " " + "Target" + "(Clone)");
		if(aGameObject == null)
		{
			return;
		}
		aGameObject.GetComponent<Rigidbody>().useGravity = true;
		aGameObject.GetComponent<Rigidbody>().isKinematic = false;
        // One physics step of a force of 1000, the same at any frame rate.
        float aForceSpeed = 1000 * Time.fixedDeltaTime;
        // The cue's long (y) axis, which SetTapHold lays along the line from the cue to the ball.
        Vector3 aForwardVector = MyPlayer.transform.up;
		// With a fixed step of 0.02 s, the impulse is 20 along the cue's up axis.
		aGameObject.GetComponent<Rigidbody>().AddForce(aForwardVector * aForceSpeed, ForceMode.Impulse);
	}

}
