/*
 * Runs a tapping game in which a square platform, fitted to the orthographic view, holds a 2 by 2
 * grid of coloured cells cloned from one sensor template. SetGameObjects finds the template and
 * the platform by name. SetItemsCustomise sizes the platform and calls SetUnits to fill MyGrid,
 * and SetTapDown then checks each tap against the grid's clones. A tap that hits a cell adds one
 * to the score, writes the whole score into every cell's counter text and writes one base-3 digit
 * of the score into each cell's other text. Read together, the four cells show the score modulo
 * 81.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class CCTV_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// Cells per side of the grid. SetTapDown also uses it as an exponent for the cell count (2^2 =
	/// 4) and, squared, for the number of digits.
	/// </summary>
	protected const int MAX_SIDEUNITS = 2;
	/// <summary>
	/// Base of the digit each cell shows. With four cells the display wraps at 3^4 = 81.
	/// </summary>
	protected const int MAX_DIGIT = 3;
	protected GameObject MyUnitSensor{set;get;}
	protected GameObject MyPlatform{set;get;}
	/// <summary>
	/// Filled by SetUnits and indexed [aI, aJ], where aI steps along x and aJ along y. SetTapDown
	/// reads it only after a cell clone is hit, and such clones come only from SetUnits, which also
	/// builds this array.
	/// </summary>
	protected GameObject[,] MyGrid{set;get;}
	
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
		return GAMEITEM_CCTV;
	}
	
	protected override void SetGameObjects()
	{
		base.SetGameObjects();
		
		// Each lookup runs only while its reference is null, so repeated calls keep the first
		// object found. The scene objects must be named with the module name followed by these
		// suffixes.
		if(MyUnitSensor == null)
		{
			MyUnitSensor = GameObject.Find(GetModuleName() + " " + "Unit Sensor");
		}
		if(MyPlatform == null)
		{
			MyPlatform = GameObject.Find(GetModuleName() + " " + "Platform");
		}
	}
	
	protected override void SetItemsCustomise()
	{
		// Removes objects carrying the name Unity gives to clones of the sensor, which are what
		// SetUnits creates before it runs again below.
		DestroyByPrefix(GetModuleName() + " " + "Unit Sensor" + "(Clone)");
		
		if(MyUnitSensor != null)
		{
			GameObject aGameObject = MyUnitSensor;
			// Only the template has its shadows turned off here; the cells players tap are its
			// clones.
			aGameObject.GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
		}
		
		if(MyPlatform != null)
		{
			GameObject aGameObject = MyPlatform;
			Vector3 aGameObjectVector3 = Vector3.one;
			// The platform side becomes the smaller of the view's height and width in world units.
			// An orthographic size of 5 on a 16:9 screen gives a height of 10 and a width of
			// 17.78, so the platform becomes 10 by 10 with z kept at 1.
			aGameObjectVector3 = new Vector3(aGameObjectVector3.x, gameObject.GetComponent<Camera>().orthographicSize * 2, aGameObjectVector3.z);
			aGameObjectVector3 = new Vector3(aGameObjectVector3.y * ((float)Screen.width / (float)Screen.height), aGameObjectVector3.y, aGameObjectVector3.z);
			float aMin = Mathf.Min(aGameObjectVector3.x, aGameObjectVector3.y);
			aGameObjectVector3 = new Vector3(aMin, aMin, aGameObjectVector3.z);
			aGameObject.transform.localScale = aGameObjectVector3;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
			
			// Runs only when the platform exists, since SetUnits parents and places every cell
			// against it.
			SetUnits();
		}
		
		if(MyGameMessage != null)
		{
			// black.
			MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color",Color.black);
		}
	}

	protected override void SetTapDown(Vector3 aTapPos)
	{
		// The first tap both starts play and counts as a tap.
		if(MyGameState.Equals(GAMESTATE_READY))
		{
			MyGameState = GAMESTATE_PLAYING;
		}
		
		// Once the game has ended, taps are ignored entirely.
		if(MyGameState.Equals(GAMESTATE_ENDED))
		{
			return;
		}
		Vector3 aScreenPoint = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray aRay = gameObject.GetComponent<Camera>().ScreenPointToRay(aScreenPoint);
		// RaycastAll returns every collider along the ray, so each cell clone the ray passes
		// through adds one to the score.
		RaycastHit[] aHits = Physics.RaycastAll(aRay, Mathf.Infinity);
		foreach (RaycastHit aHit in aHits)
		{
			GameObject aGameObject = aHit.collider.gameObject;
			if(aGameObject.name.StartsWith(GetModuleName() + " " + "Unit Sensor(Clone)"))
			{
				MyPlayingScore++;
				
				// Visits all four cells through a flat index: aIdx 0 to 3 gives (aI, aJ) = (0,0),
				// (0,1), (1,0), (1,1).
				int aCount = (int)Mathf.Pow(MAX_SIDEUNITS, MAX_SIDEUNITS);
				for (int aIdx = 0; aIdx < aCount; aIdx++) 
				{
					int aI = Mathf.FloorToInt(aIdx/MAX_SIDEUNITS);
					int aJ = aIdx % MAX_SIDEUNITS;
					Transform aTransform = MyGrid[aI,aJ].transform.Find(GetModuleName() + " " + "Unit Sensor" + " " + "Counter");
					GameObject aGameObjectByTransform = aTransform.gameObject;
					TextMesh aTextMesh = aGameObjectByTransform.GetComponent<TextMesh>();
					// The counter text always shows the full score, unlike the digit text.
					aTextMesh.text = "" + MyPlayingScore;
					// aBase is 3^(2*2) = 81, so the digit texts show the score modulo 81.
					int aBase = (int)Mathf.Pow(MAX_DIGIT, MAX_SIDEUNITS * MAX_SIDEUNITS);
					int aShownScore = (int)(MyPlayingScore % aBase);
					if(aI == 0 && aJ == 0)
					{
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + aShownScore % MAX_DIGIT;
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/Mathf.Pow(MAX_DIGIT,0)) % MAX_DIGIT;
					}
					if(aI == 0 && aJ == 1)
					{
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/(aIdx*Mathf.Pow(MAX_DIGIT,1))) % MAX_DIGIT;
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/MAX_DIGIT) % MAX_DIGIT;
						
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/Mathf.Pow(MAX_DIGIT,1)) % MAX_DIGIT;
					}
					if(aI == 1 && aJ == 0)
					{
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/(MAX_DIGIT*MAX_DIGIT)) % MAX_DIGIT;
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/Mathf.Pow(MAX_DIGIT,2)) % MAX_DIGIT;
					}
					if(aI == 1 && aJ == 1)
					{
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/(MAX_DIGIT*MAX_DIGIT*MAX_DIGIT)) % MAX_DIGIT;
						MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/Mathf.Pow(MAX_DIGIT,3)) % MAX_DIGIT;
					}
					// This assignment runs for every cell and sets the text that stays on screen:
					// cell (aI, aJ) shows base-3 digit number aI*2+aJ. A score of 50 is 1212 in
					// base 3, so cells (0,0), (0,1), (1,0) and (1,1) show 2, 1, 2 and 1.
					MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + Mathf.FloorToInt(aShownScore/Mathf.Pow(MAX_DIGIT,(aI*MAX_SIDEUNITS)+(aJ))) % MAX_DIGIT;
				}
			}
		}
	}
	
	/// <summary>
	/// Clones the sensor template once per cell under the platform at half local scale on x and y,
	/// then places, colours and resets each clone. Nothing is built when the template is missing.
	/// </summary>
	protected virtual void SetUnits()
	{
		if(MyUnitSensor != null)
		{
			MyGrid = new GameObject[MAX_SIDEUNITS,MAX_SIDEUNITS];
			GameObject aGameObject = MyUnitSensor;
			for (int aI = 0; aI < MAX_SIDEUNITS; aI++) 
			{
				for (int aJ = 0; aJ < MAX_SIDEUNITS; aJ++) 
				{
					// Build new game object.
					GameObject aGameObjectClone = Instantiate(aGameObject,aGameObject.transform.position,Quaternion.identity);
					aGameObjectClone.transform.SetParent(MyPlatform.transform);
					Vector3 aGameObjectVector3 = Vector3.one;
					aGameObjectVector3 = new Vector3(aGameObjectVector3.x/MAX_SIDEUNITS, aGameObjectVector3.y/MAX_SIDEUNITS, aGameObjectVector3.z);
					aGameObjectClone.transform.localScale = aGameObjectVector3;
					aGameObjectVector3 = aGameObjectClone.transform.position;
					// Sets the cell one unit below the platform's z, so the cells do not share the
					// platform's plane.
					aGameObjectVector3 = new Vector3(aGameObjectVector3.x, aGameObjectVector3.y, MyPlatform.transform.position.z-1f);
					// Starting from the template's x and y, each cell moves by whole cell sizes,
					// then by half a cell to reach its centre, then back by half the platform.
					// With a 10-wide platform, 5-wide cells and the template at x = 0, aI = 0
					// lands at -2.5 and aI = 1 at 2.5, so the cells tile the platform when the
					// template sits at its centre.
					aGameObjectVector3 = new Vector3(aGameObjectVector3.x+(aI*(aGameObjectClone.GetComponent<Renderer>().bounds.size.x)), aGameObjectVector3.y+(aJ*(aGameObjectClone.GetComponent<Renderer>().bounds.size.y)), aGameObjectVector3.z);
					aGameObjectVector3 = new Vector3(aGameObjectVector3.x+(0.5f*(aGameObjectClone.GetComponent<Renderer>().bounds.size.x)), aGameObjectVector3.y+(0.5f*(aGameObjectClone.GetComponent<Renderer>().bounds.size.y)), aGameObjectVector3.z);
					aGameObjectVector3 = new Vector3(aGameObjectVector3.x+(MyPlatform.GetComponent<Renderer>().bounds.size.x *-0.5f), aGameObjectVector3.y+(MyPlatform.GetComponent<Renderer>().bounds.size.y *-0.5f), aGameObjectVector3.z);
					aGameObjectClone.transform.position = aGameObjectVector3;
					// Turns the clone's renderer on, whatever state the copied template had.
					aGameObjectClone.GetComponent<Renderer>().enabled = true;
					// A cell's final colour follows its index aI*MAX_SIDEUNITS+aJ: red for 0,
					// yellow for 1, green for 2 and blue for 3. This is the same index that picks
					// the digit the cell shows in SetTapDown.
					Color aColor = Color.white;
					if(aI==0 && aJ == 0)
					{
						aColor = Color.red;
					}
					if(aI==0 && aJ == 1)
					{
						aColor = Color.yellow;
					}
					if(aI==1 && aJ == 0)
					{
						aColor = Color.green;
					}
					if(aI==1 && aJ == 1)
					{
						aColor = Color.blue;
					}
					if((aI*MAX_SIDEUNITS+aJ*1)%4 == 0)
					{
						aColor = Color.red;
					}
					if((aI*MAX_SIDEUNITS+aJ*1)%4 == 1)
					{
						aColor = Color.yellow;
					}
					if((aI*MAX_SIDEUNITS+aJ*1)%4 == 2)
					{
						aColor = Color.green;
					}
					if((aI*MAX_SIDEUNITS+aJ*1)%4 == 3)
					{
						aColor = Color.blue;
					}
					aGameObjectClone.GetComponent<Renderer>().material.SetColor("_Color", aColor);
					// Both texts of a new cell start at 0.
					aGameObjectClone.transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text = "" + (0);
					aGameObjectClone.transform.Find(GetModuleName() + " " + "Unit Sensor" + " " + "Counter").gameObject.GetComponent<TextMesh>().text = "" + (0);
					MyGrid[aI,aJ] = aGameObjectClone;
				}
			}
		}
	}

	/// <summary>
	/// For every language key in the base list, the four UI strings are first blanked and then
	/// filled only for English. The English instructions begin with the text the base list holds
	/// under the module's name.
	/// </summary>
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
				aList["" + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}", aList["" + aKey]["" + GetModuleName()].Value, "Tap To Play.", "Goal: C->C->T->V");
				aList["" + aKey][LANGKEY_TIMER].Value = "Timer";
				aList["" + aKey][LANGKEY_SCORE].Value = "Score";
				aList["" + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
        return aList;
	}

	/// <summary>
	/// Returns the integer in a cell's digit text plus one. When the text does not parse, TryParse
	/// leaves aResult at 0 and 0 is returned without the increment. The result does not wrap at
	/// MAX_DIGIT.
	/// </summary>
	private int GetUnitDigitNext(int aI, int aJ)
	{
		int aResult = 0;
		if(int.TryParse(MyGrid[aI,aJ].transform.Find(("New Text")).gameObject.GetComponent<TextMesh>().text.Trim(), out aResult))
		{
			aResult++;
		}
		return aResult;
	}
}
