/*
 * Runs a tap-in-order number game on a 3 by 3 grid of cards laid over a square platform.
 * SetItemsCustomise clears old card clones, sets the card font and scales the platform. It then
 * calls SetUnits, which clones the sensor template into MyGrid, numbers the cards 1 to 9 and
 * shuffles the labels. The first tap switches the state from ready to playing and turns every card
 * over. Each tap then raycasts into the grid and accepts only the card whose label equals
 * MyCurrentNum, while SetPlayingTimerStart counts down and the game ends after card 9 or at
 * timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

public class TappingApe_MainCamera : GameTemplate_MainCamera
{
	#region Public Properties

	
	#endregion
	#region Protected Properties

	/// <summary>
	/// Side length of the card grid; the grid holds this value squared, 9 cards, and 9 is also the
	/// last number to tap.
	/// </summary>
	protected const int MAX_SIDEUNITS = 3;

	/// <summary>
	/// Template that is cloned once per grid cell; clones are recognised later by the name prefix
	/// "&lt;name&gt;(Clone)".
	/// </summary>
	protected GameObject MyUnitSensor { get; set; }
	protected GameObject MyPlatform	{ get; set; }
	/// <summary>
	/// Card clones indexed [i,j], with i stepping along x and j along y.
	/// </summary>
	protected GameObject[,] MyGrid { get; set; }
	/// <summary>
	/// Next number the player must tap; SetUnits sets it to 1, and a value past 9 means every card
	/// is done.
	/// </summary>
	protected int MyCurrentNum { get; set; }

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
		return GAMEITEM_TAPPINGAPE;
	}
	protected override void SetGameObjects()
	{
		base.SetGameObjects();

		if(MyUnitSensor == null)
		{ MyUnitSensor = GameObject.Find( GetModuleName() + " Unit Sensor" ); }

		if(MyPlatform == null)
		{ MyPlatform = GameObject.Find( GetModuleName() + " Platform" ); }
	}
	protected override void SetItemsCustomise()
	{
		// Removes clones left from an earlier round, so SetUnits does not build a second grid on
		// top of the old one.
		DestroyByPrefix(MyUnitSensor.name+"(Clone)");

		GameObject aMe;
		Vector3 aV3;
		if(MyUnitSensor != null)
		{
			aMe = MyUnitSensor.transform.Find( GetModuleName() + " Unit Card" ).gameObject;
			aMe.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			aMe = MyUnitSensor.transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject;

			Font aFont;
			// Gives the card's TextMesh the built-in Arial font and sets the text material's main
			// texture to the font's glyph texture. This is done on the instance material when one
			// exists and then on the shared material.
			if(aMe.GetComponent<Renderer>().materials.Length > 0)
			{ 
				aFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
				aMe.GetComponent<TextMesh>().font = aFont;
				aMe.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", aFont.material.mainTexture);
			}

			aFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
			aMe.GetComponent<TextMesh>().font = aFont;
			aMe.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", aFont.material.mainTexture);
		}

		if(MyPlatform != null)
		{
			aMe = MyPlatform;

			// Fits the largest square into the orthographic view: height is orthographicSize * 2
			// and width is height times the aspect ratio. For example, size 5 on a 16:9 screen
			// gives 10 by about 17.8, so the platform becomes 10 by 10.
			aV3 = Vector3.one;
			aV3 = new Vector3(aV3.x, gameObject.GetComponent<Camera>().orthographicSize * 2f, aV3.z);
			aV3 = new Vector3(aV3.y * ( (float)Screen.width / (float)Screen.height ), aV3.y, aV3.z);
			float aFloat = Mathf.Min(aV3.x, aV3.y);
			aV3 = new Vector3(aFloat, aFloat, aV3.z);

			aMe.transform.localScale = aV3;
			aMe.GetComponent<Renderer>().material.SetColor("_Color", Color.green);

			// Cards are built after the platform has its final scale because SetUnits reads the
			// platform's bounds to place them.
			SetUnits();
		}

		if(MyGameMessage != null)
		{ MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black); }
	}
	protected override void SetTapDown(Vector3 aTapPos)
	{
		// The tap that starts play rotates each card 180 degrees about x. It then falls through to
		// the hit test below, so that same tap can already count for card 1.
		if(MyGameState.Equals(GAMESTATE_READY))
		{ 
			MyGameState = GAMESTATE_PLAYING;

			Vector3 aV3; for(int i=0;i<MAX_SIDEUNITS;i++)
			{ for(int j=0;j<MAX_SIDEUNITS;j++)
			{
				GameObject aMe = MyGrid[i,j].transform.Find( GetModuleName() + " Unit Card" ).gameObject;
				aV3 = aMe.transform.eulerAngles;
				aV3 = new Vector3( (aV3.x + 180f) % 360f, aV3.y, aV3.z);
				aMe.transform.eulerAngles = aV3;
			}}
		}

		if(MyGameState.Equals(GAMESTATE_ENDED))
		{ return; }

		Vector3 aMy = new Vector3(aTapPos.x, aTapPos.y, 0f);
		Ray aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aMy);
		// RaycastAll returns every collider along the ray, so a card is still found when other
		// objects lie in front of it.
		RaycastHit[] aRaycastHitArray = Physics.RaycastAll(aRay, Mathf.Infinity);

		foreach(RaycastHit aHit in aRaycastHitArray)
		{
			if(aHit.collider.gameObject.name.StartsWith(MyUnitSensor.name+"(Clone)"))
			{
				GameObject aMe = aHit.collider.gameObject.transform.Find( GetModuleName() + " Unit Card" ).gameObject;

				// A match sets the flipping text to "1" and blanks the label, so the same card
				// cannot match again.
				if
				(
					MyGameState.Equals(GAMESTATE_PLAYING)
					&& aMe.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+MyCurrentNum)
				)
				{
					aMe.transform.Find( GetModuleName() + " Unit Card Flipping" ).gameObject.GetComponent<TextMesh>().text = "1";
					aMe.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text = "";

					MyCurrentNum++;
					// Mathf.Pow(3, 2) is 9, so tapping card 9 raises MyCurrentNum to 10 and ends
					// the game at once.
					if(MyCurrentNum > Mathf.Pow(MAX_SIDEUNITS, 2))
					{
						MyGameState = GAMESTATE_ENDED;
						return;
					}
				}
			}
		}

		return;
	}

	protected virtual void SetUnits()
	{
		MyCurrentNum = 1;

		if(MyUnitSensor != null)
		{
			MyGrid = new GameObject[MAX_SIDEUNITS,MAX_SIDEUNITS];

			GameObject aSensor = MyUnitSensor;

			GameObject aMe;
			for(int i=0;i<MAX_SIDEUNITS;i++)
			{
				for(int j=0;j<MAX_SIDEUNITS;j++)
				{
					aMe = Instantiate(aSensor, aSensor.transform.position, Quaternion.identity);
					aMe.transform.SetParent(MyPlatform.transform);

					Vector3 aVector = Vector3.one;
					aVector = new Vector3(aVector.x / MAX_SIDEUNITS, aVector.y/MAX_SIDEUNITS, aVector.z);
					aMe.transform.localScale = aVector;

					// Each card's x and y come from the sensor's position plus i and j card sizes
					// and half a card, minus half the platform, at one unit in front of the
					// platform. With the sensor at the centre of a 10-wide platform and 10/3-wide
					// cards, cell [0,0] lands 10/3 left of and below that centre.
					aVector = aMe.transform.position;
					aVector = new Vector3(aVector.x, aVector.y, MyPlatform.transform.position.z - 1f);
					aVector = new Vector3(aVector.x + i * aMe.GetComponent<Renderer>().bounds.size.x, aVector.y + j * aMe.GetComponent<Renderer>().bounds.size.y, aVector.z);

					aVector = new Vector3(aVector.x + 0.5f * aMe.GetComponent<Renderer>().bounds.size.x, aVector.y + 0.5f * aMe.GetComponent<Renderer>().bounds.size.y, aVector.z);

					aVector = new Vector3(aVector.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, aVector.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, aVector.z);

					aMe.transform.position = aVector;

					// Labels run column by column: [i,j] gets i*3 + j + 1, so [0,0] is 1, [0,2] is
					// 3 and [2,2] is 9.
					aMe.transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject.GetComponent<TextMesh>().text = ""+(i*MAX_SIDEUNITS+j+1);

					MyGrid[i,j] = aMe;
				}
			}

			// Swaps each cell's label with the label of a randomly picked cell; the integer
			// Random.Range excludes its upper bound, so both indices fall in 0 to 2. Moving only
			// text keeps each number on exactly one card.
			for(int i=0;i<MAX_SIDEUNITS;i++)
			{
				for(int j=0;j<MAX_SIDEUNITS;j++)
				{
					Vector2 aThat = new Vector2(UnityEngine.Random.Range(0, MAX_SIDEUNITS), UnityEngine.Random.Range(0, MAX_SIDEUNITS));

					string aString = MyGrid[i,j].transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject.GetComponent<TextMesh>().text;
					MyGrid[i,j].transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject.GetComponent<TextMesh>().text = MyGrid[ Mathf.FloorToInt(aThat.x), Mathf.FloorToInt(aThat.y) ].transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject.GetComponent<TextMesh>().text;

					MyGrid[ Mathf.FloorToInt(aThat.x), Mathf.FloorToInt(aThat.y) ].transform.Find( GetModuleName() + " Unit Card/New Text" ).gameObject.GetComponent<TextMesh>().text = aString;
				}
			}
		}
	}

	protected override JSONClass GetLangList()
	{
		// All four texts are blanked for every language, and only the English entry is refilled,
		// so other languages show empty text for these keys.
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
					"Goal: Tap in order."
				);
				aRetVal[""+aKey][LANGKEY_TIMER].Value = "Timer";
				aRetVal[""+aKey][LANGKEY_SCORE].Value = "Score";
				aRetVal[""+aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
		return aRetVal;
	}

	protected override IEnumerator SetPlayingTimerStart()
	{
		while(!MyGameState.Equals(GAMESTATE_PLAYING))
		{ yield return null; }

		// The score mirrors the seconds left, and the first decrement comes before any wait. With
		// 30 total seconds the timer reads 29 at once, and finishing during the fifth wait leaves
		// a score of 25.
		MyPlayingTimer = Mathf.FloorToInt( GetPlayingTimerTotalSeconds() );
		MyPlayingScore = MyPlayingTimer;
		while(MyGameState.Equals(GAMESTATE_PLAYING) && (MyPlayingTimer>0) )
		{
			MyPlayingTimer-= 1;
			MyPlayingScore = MyPlayingTimer;
			yield return new WaitForSeconds(1f);
		}
		// Reached either by timeout or after a finish has already set the state.
		MyGameState = GAMESTATE_ENDED;

		yield return null;
	}

	#endregion
}
