/*
 * Runs a steering game in which a modelled character is turned and animated through on-screen
 * controller buttons. SetItemsCustomise scales the platform to the camera view and hides the
 * target. It also builds the character under MyPlayer from a prefab with plain diffuse materials
 * and places a controller prefab under MyLayerController. SetTapStart polls the touches every
 * frame and SetTouch routes each one: a touch beginning while ready starts play, a held first
 * finger runs SetTapHold, and any release runs SetTapUp. SetTapHold reads every finger position
 * the controller prefab has recorded, so several buttons can act in one frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class TrashDash_MainCamera : GameTemplate_MainCamera
{
	#region Public Properties

	
	#endregion
	#region Protected Properties

	protected GameObject MyPlatform { get; set; }
	protected GameObject MyTarget { get; set; }
	protected GameObject MyPlayer { get; set; }
	protected GameObject MyLayerController { get; set; }

	/// <summary>
	/// Extra status line that GetGameStatus appends; SetItemsCustomise resets it to empty.
	/// </summary>
	protected string MyString { get; set; }

	#endregion
	#region Main Methods

	void Start()
	{ SetStart(); }
	void Update()
	{ SetUpdate(); }

	#endregion
	#region Inherited Methods

	protected override string GetModuleName()
	{
		return GAMEITEM_TRASHDASH;
	}
	protected override void SetGameObjects()
	{
		base.SetGameObjects();

		if(MyPlatform == null)
		{ MyPlatform = GameObject.Find( GetModuleName() + " Platform" ); }

		if(MyTarget == null)
		{ MyTarget = GameObject.Find( GetModuleName() + " Target" ); }

		if(MyPlayer == null)
		{ MyPlayer = GameObject.Find( GetModuleName() + " Player" ); }

		if(MyLayerController == null)
		{ MyLayerController = GameObject.Find( GetModuleName() + " Layer Controller" ); }
	}
	protected override void SetItemsCustomise()
	{
		MyString = "";

		GameObject aMe;
		if(MyPlatform != null)
		{
			aMe = MyPlatform;

			// The side is min(view height, view height × aspect), where view height is
			// orthographicSize * 2. A size of 5 on a 16:9 screen gives a 10 by 10 platform.
			Vector3 aV3 = Vector3.one;
			aV3 = new Vector3(aV3.x, gameObject.GetComponent<Camera>().orthographicSize * 2f, aV3.z);
			aV3 = new Vector3(aV3.y * ( (float)Screen.width / (float)Screen.height ), aV3.y, aV3.z);
			float aFloat = Mathf.Min(aV3.x, aV3.y);
			aV3 = new Vector3(aFloat, aFloat, aV3.z);

			aMe.transform.localScale = aV3;
			aMe.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
		}

		if(MyGameMessage != null)
		{
			aMe = MyGameMessage;
			aMe.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
		}

		if(MyTarget != null)
		{
			aMe = MyTarget;
			// Only the target's renderer is switched off; the object stays active.
			aMe.GetComponent<Renderer>().enabled = false;
		}

		if(MyPlayer != null)
		{
			aMe = MyPlayer;
			// The character is parented under the player, so rotating MyPlayer turns the whole
			// model. SetTapHold and SetTapUp drive the Animator on MyPlayer's first child.
			GameObject aClone = Instantiate(Resources.Load("Prefabs/ModelDash Prefab", typeof(GameObject)) as GameObject);
			aClone.transform.SetParent(aMe.transform);
			ArrayList aArrayList = new ArrayList();
			// Every scene object named with the "Model " prefix gets shadows and probes turned off
			// and its normals recalculated. Each also gets a new material compiled from shader
			// source that has a single _Color property and diffuse lighting.
			aArrayList = GetGameObjectsByPrefix("Model ");
			for(int i=0;i<aArrayList.Count;i++)
			{
				aClone = aArrayList[i] as GameObject;

				aClone.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				aClone.GetComponent<MeshFilter>().mesh.RecalculateNormals();
				aClone.GetComponent<Renderer>().receiveShadows = false;
				aClone.GetComponent<Renderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
				aClone.GetComponent<Renderer>().useLightProbes = false;

				aClone.GetComponent<Renderer>().material = new Material
				(
					"Shader \"Tutorial/Basic\" {\n" +
					"    Properties {\n" +
					"        _Color (\"Main Color\", Color) = (1,1,1,1)\n" +
					"    }\n" +
					"    SubShader {\n" +
					"        Pass {\n" +
					"            Material {\n" +
					"                Diffuse [_Color]\n" +
					"            }\n" +
					"        Lighting On\n" +
					"        }\n" +
					"    }\n" +
					"}"
				);
			}

			Color aColor = Color.black;
			// Finds the clone by its default instance name and colours the nose black through the
			// _Color property of the material set above.
			GameObject aFetch = GameObject.Find("ModelDash Prefab(Clone)");
			aFetch.transform.Find("Model Body/Model Neck/Model Head/Model Nose").gameObject.GetComponent<Renderer>().material.SetColor("_Color", aColor);
		}

		if(MyLayerController != null)
		{
			aMe = MyLayerController;
			// The ControllerDash_Prefab component on this clone supplies the finger positions that
			// SetTapHold reads.
			GameObject aClone = Instantiate(Resources.Load("Prefabs/ControllerDash Prefab", typeof(GameObject)) as GameObject);
			aClone.transform.SetParent(aMe.transform);
		}
	}
	protected override void SetTapHold(Vector3 aTapPos)
	{
		Vector3 aMy = new Vector3(aTapPos.x, aTapPos.y, 0f);

		if(MyLayerController.transform.GetChild(0) == null) { return; }

		Ray aRay;
		RaycastHit[] aRaycastHitArray;
		string aString;
		// Buttons the hold logic responds to; hits on any other collider are skipped.
		ArrayList aArrayList = new ArrayList();
		aArrayList.Add("Controller Up");
		aArrayList.Add("Controller Down");
		aArrayList.Add("Controller Left");
		aArrayList.Add("Controller Right");
		GameObject aMe = MyLayerController.transform.GetChild(0).gameObject;
		// Each entry in MyFingerIds holds a touchpos string. Components 0 and 1 are parsed into
		// screen x and y, so the rays come from these stored positions rather than from aTapPos.
		JSONClass aJC = aMe.GetComponent<ControllerDash_Prefab>().MyFingerIds;
		foreach(KeyValuePair<string, JSONNode> aPair in aJC)
		{
			aString = aPair.Key;
			aMy = new Vector3( float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aJC[""+aString]["touchpos"].Value, 0)), float.Parse(MiniArcadeTwo_MainCamera.GetUnserialisedVectorCoord(aJC[""+aString]["touchpos"].Value, 1)), 0f);
			aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aMy);
			aRaycastHitArray = Physics.RaycastAll(aRay, Mathf.Infinity);

			foreach(RaycastHit aHit in aRaycastHitArray)
			{
				if(MyPlayer != null)
				{
					if(aArrayList.Contains(aHit.collider.gameObject.name))
					{
						// Left and Right change the z angle by 1 degree per hit per frame. Holding
						// Left at 60 frames per second turns the player 60 degrees a second, and
						// two fingers on the same button turn it twice as fast.
						float aFloat = 100f * Time.deltaTime;

						Vector3 aV3 = MyPlayer.transform.eulerAngles;

						if(aHit.collider.gameObject.name.EndsWith(" Left"))
						{ aV3 = new Vector3(aV3.x, aV3.y, aV3.z-1f); }

						if(aHit.collider.gameObject.name.EndsWith(" Right"))
						{ aV3 = new Vector3(aV3.x, aV3.y, aV3.z+1f); }

						MyPlayer.transform.eulerAngles = aV3;

						Quaternion aQuaternion = new Quaternion();
						aQuaternion.eulerAngles = aV3;
						MyPlayer.transform.rotation = Quaternion.RotateTowards(MyPlayer.transform.rotation, aQuaternion, aFloat);

						// Walking plays while Up is held; SetTapUp switches back to idle on
						// release.
						if(aHit.collider.gameObject.name.EndsWith(" Up"))
						{
							MyPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("ModelDash Walk State");
						}
					}
				}
			}
		}
	}
	protected override JSONClass GetLangList()
	{
		JSONClass aRetVal = base.GetLangList();
		foreach(KeyValuePair<string, JSONNode> aPair in aRetVal)
		{
			string aKey = aPair.Key;
			aRetVal[""+aKey][LANGKEY_INSTRUCTIONS] = new JSONData("");
			aRetVal[""+aKey][LANGKEY_TIMER] = new JSONData("");
			aRetVal[""+aKey][LANGKEY_SCORE] = new JSONData("");
			aRetVal[""+aKey][LANGKEY_ENDINGNOTICE] = new JSONData("");
		}
		foreach (KeyValuePair<string, JSONNode> aPair in aRetVal)
		{
			string aKey = aPair.Key;
			if(aKey.Equals(PROPERTYKEY_ENGLISH))
			{
				aRetVal[""+aKey][LANGKEY_INSTRUCTIONS].Value = string.Format
				(
					"{0}\r\n{1}\r\n{2}",
					""+aRetVal[""+aKey][""+GetModuleName()].Value,
					"Tap To Play.",
					"Story: Dash\r\ndecides to\r\nbreak idle\r\ncycle.\r\nGoal: Catch\r\nTrash for Cash."
				);
				aRetVal[""+aKey][LANGKEY_TIMER].Value = "Timer";
				aRetVal[""+aKey][LANGKEY_SCORE].Value = "Score";
				aRetVal[""+aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
		return aRetVal;
	}
	/// <summary>
	/// Builds three lines: the upper-cased timer label with floored seconds, the upper-cased score
	/// label with the floored score, then MyString.
	/// </summary>
	protected override string GetGameStatus()
	{
		string aRetVal = "";
		aRetVal +=
		""
		+ string.Format
		(
			"{0} : {1}\r\n",
			GetLangList()[""+MyLang][LANGKEY_TIMER].Value.ToUpper(),
			Mathf.FloorToInt(MyPlayingTimer)
		)
		+ string.Format
		(
			"{0} : {1}\r\n",
			GetLangList()[""+MyLang][LANGKEY_SCORE].Value.ToUpper(),
			Mathf.FloorToInt(MyPlayingScore)
		)
		+ string.Format
		(
			"{0}\r\n",
			""+MyString
		)
		+ ""
		;
		return aRetVal;
	}
	protected override IEnumerator SetTapStart()
	{
		// Polls all touches every frame while the game is started.
		while(MyFlagStarted)
		{
			foreach(Touch aTouch in Input.touches)
			{ SetTouch(aTouch); }

			yield return null;
		}
	}

	protected virtual void SetTouch(Touch aTouch)
	{
		if(aTouch.phase.Equals(TouchPhase.Began))
		{ if(MyGameState.Equals(GAMESTATE_READY)) { MyGameState=GAMESTATE_PLAYING; } }
		ArrayList aArrayList = new ArrayList();
		aArrayList.Add(TouchPhase.Moved);
		aArrayList.Add(TouchPhase.Stationary);
		// SetTapHold acts for every tracked finger at once, so only the first touch calls it.
		if(aArrayList.Contains(aTouch.phase) && aTouch.fingerId == Input.touches[0].fingerId)
		{ SetTapHold(aTouch.position); }

		// Every lifted finger calls SetTapUp at its own position, whereas holding only uses the
		// first touch.
		if(aTouch.phase.Equals(TouchPhase.Ended))
		{ SetTapUp(aTouch.position); }
	}
	protected override void SetTapUp(Vector3 aTapPos)
	{
		Vector3 aMy = new Vector3(aTapPos.x, aTapPos.y, 0f);

		Ray aRay;
		RaycastHit[] aRaycastHitArray;
		GameObject aMe;

		ArrayList aArrayList = new ArrayList();
		aArrayList.Add("Controller Up");

		aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aMy);
		aRaycastHitArray = Physics.RaycastAll(aRay, Mathf.Infinity);

		foreach(RaycastHit aHit in aRaycastHitArray)
		{
			aMe = aHit.collider.gameObject;
			if(MyPlayer != null)
			{
				if(aArrayList.Contains(aMe.name))
				{
					// Only a release over Up returns the character to the idle state; releasing
					// Left or Right changes nothing.
					if(aMe.name.EndsWith(" Up"))
					{ MyPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("ModelDash Idle State"); }
				}
			}
		}
	}

	#endregion
}
