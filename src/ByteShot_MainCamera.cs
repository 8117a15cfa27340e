/*
 * Runs a 4-by-4 tap grid game: a falling target shows a two-digit binary code, and the player taps
 * the 0 and 1 cards to enter that code, then the ✓ card to fire a projectile up from the matching
 * column, or ✗ to clear the entry. SetItemsCustomise sizes the platform and calls SetUnits to
 * build and label the grid. SetTapUp edits MyString and calls SetProjectile. Each frame SetUpdate
 * moves or removes the target and projectile clones, and calls SetTarget while playing. Cards,
 * target and projectile are all found and compared by names built from GetModuleName, and the grid
 * labels tie each column to its code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using SimpleJSON;

public class ByteShot_MainCamera : GameTemplate_MainCamera
{
	
	/// <summary>
	/// Cells per side of the square grid. SetUnits, SetTarget and SetProjectile all loop over
	/// MAX_SIDEUNITS by MAX_SIDEUNITS cells, and the labelling in SetUnits gives the lowest row
	/// exactly four labels, one per column.
	/// </summary>
	protected const int MAX_SIDEUNITS=4;
	protected Color COLOUR_UNITDEFAULT=Color.black;
	
	
	/// <summary>
	/// Card labels. Tap handling and target and projectile placement find cards by comparing
	/// trimmed card text to these, so the four must stay distinct. Columns 0 to 3 carry NO, ZERO,
	/// ONE and YES, which map to the codes 00, 01, 10 and 11, the column index in binary.
	/// </summary>
	protected string BUTTONLABEL_NO="✗";
	protected string BUTTONLABEL_YES="✓";
	protected string BUTTONLABEL_ZERO="0";
	protected string BUTTONLABEL_ONE="1";
	public ByteShot_MainCamera ()
	{
	}
	
	
	
	protected GameObject MyPlatform{get;set;}
	protected GameObject[,] MyGrid{get;set;}
	protected GameObject MyUnitSensor{get;set;}
	
	/// <summary>
	/// Digits entered so far, 0 to 2 characters of 0 and 1. GetGameStatus shows it and
	/// SetProjectile consumes it. It is cleared on ✗, after a shot, and whenever the game is not
	/// playing.
	/// </summary>
	public string MyString{get;set;}
	
	
	protected GameObject MyTarget{get;set;}
	protected GameObject MyProjectile{get;set;}
	
	protected GameObject MyLayerScene{get;set;}
	
	
	
	
	void Start()
	{
		SetStart();
		
	}
	
	// Update is called once per frame
	void Update()
	{
		SetUpdate();
		
	}
	
	
	protected override string GetModuleName ()
	{
		return GAMEITEM_BYTESHOT;
	}
	
	
	
	/// <summary>
	/// Looks each template object up by scene name only while its property is still null, so a
	/// failed lookup is retried on the next call.
	/// </summary>
	protected override void SetGameObjects()
	{
		base.SetGameObjects();
		if(MyPlatform==null)
		{
			MyPlatform=GameObject.Find(GetModuleName()+" "+"Platform");
		}
		if(MyUnitSensor==null)
		{
			MyUnitSensor=GameObject.Find(GetModuleName()+" "+"Unit Sensor");
		}
		
		
		if(MyTarget==null)
		{
			MyTarget=GameObject.Find(GetModuleName()+" "+"Target");
		}
		if(MyProjectile==null)
		{
			MyProjectile=GameObject.Find(GetModuleName()+" "+"Projectile");
		}
		
		
		if(MyLayerScene==null)
		{
			MyLayerScene=GameObject.Find(GetModuleName()+" "+"Layer Scene");
		}
		
	}
	
	protected override void SetItemsCustomise()
	{
		// Passes the name Unity gives instantiated unit sensors, the same prefix SetTapUp matches,
		// before SetUnits makes a fresh set.
		DestroyByPrefix(GetModuleName()+" "+"Unit Sensor(Clone)");
		
		GameObject aGameObject=null;
		Vector3 aVector=Vector3.zero;
		float aFloat=0;
		
		if(MyUnitSensor!=null)
		{
			// Sets up the template card, whose settings the clones from SetUnits copy.
			aGameObject=MyUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card").gameObject;
			aGameObject.GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			
			aGameObject=MyUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject;
			// Assigns the built-in Arial font and points the material texture at the font's glyph
			// texture: first on the instance material when the renderer has any, then on the
			// shared material.
			if(aGameObject.GetComponent<Renderer>().materials.Length>0)
			{
				aGameObject.GetComponent<TextMesh>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
				aGameObject.GetComponent<Renderer>().materials[0].SetTexture("_MainTex", aGameObject.GetComponent<TextMesh>().font.material.mainTexture);
			}
			aGameObject.GetComponent<TextMesh>().font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
			aGameObject.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", aGameObject.GetComponent<TextMesh>().font.material.mainTexture);
			
		}
		if(MyPlatform!=null)
		{
			aGameObject=MyPlatform;
			
			// The view is orthographicSize*2 high and that times the aspect wide, and the platform
			// takes the smaller side on x and y. E.g. size 5 on a 16:9 screen gives 10 by 17.78,
			// so the scale is (10,10,1).
			aVector=Vector3.one;
			aVector=new Vector3(aVector.x,GetComponent<Camera>().orthographicSize*2f,aVector.z);
			aVector=new Vector3(aVector.y*((float)Screen.width/(float)Screen.height),aVector.y,aVector.z);
			
			aFloat=Mathf.Min(aVector.x,aVector.y);
			aVector=new Vector3(aFloat,aFloat,aVector.z);
			aGameObject.transform.localScale=aVector;
			
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color",Color.green);
			
			
			aVector=aGameObject.transform.parent.position;
			// Multiplying z by 0 moves the parent to z 0 and keeps x and y.
			aVector=new Vector3(aVector.x,aVector.y,aVector.z*0f);
			aGameObject.transform.parent.position=aVector;
			
			// SetUnits reads the platform's renderer bounds, so it must run after the scale above
			// is applied.
			SetUnits();
		}
		
		if(MyGameMessage!=null)
		{
			aGameObject=MyGameMessage;
			aGameObject.GetComponent<Renderer>().material.SetColor("_Color",Color.white);
			
		}
		if(MyTarget!=null)
		{
			aGameObject=MyTarget;
			aGameObject.GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		
		
		
	}
	
	
	/// <summary>
	/// Rebuilt on every call from the base list. For each language entry it blanks the four keys
	/// this game uses, then fills them for English only, so other languages get empty strings. The
	/// English instructions join that language's module-name entry, "Tap To Play." and the goal
	/// with the four codes.
	/// </summary>
	protected override JSONClass GetLangList()
	{
		JSONClass aJSONClass=base.GetLangList();
		IEnumerator aIEnumerator=aJSONClass.GetEnumerator();
		while (aIEnumerator.MoveNext())
		{
			string aKey=((KeyValuePair<string, JSONNode>)aIEnumerator.Current).Key;
			
			
			aJSONClass[""+aKey][LANGKEY_INSTRUCTIONS]=new JSONData(string.Empty);
			aJSONClass[""+aKey][LANGKEY_TIMER]=new JSONData(string.Empty);
			aJSONClass[""+aKey][LANGKEY_SCORE]=new JSONData(string.Empty);
			aJSONClass[""+aKey][LANGKEY_ENDINGNOTICE]=new JSONData(string.Empty);
			
			
			if(aKey.Equals(PROPERTYKEY_ENGLISH))
			{
				aJSONClass[""+aKey][LANGKEY_INSTRUCTIONS].Value=string.Format("{0}\r\n{1}\r\n{2}",""+aJSONClass[""+aKey][""+GetModuleName()].Value,"Tap To Play.","\r\nGoal: Lateral Aim\r\n"+
				"\r\n"+
				"Position Combo:"+
				"\r\n"+
				"00 / 01 / 10 / 11"+
				"\r\n"
				);
				
				aJSONClass[""+aKey][LANGKEY_TIMER].Value="Timer";
				aJSONClass[""+aKey][LANGKEY_SCORE].Value="Score";
				aJSONClass[""+aKey][LANGKEY_ENDINGNOTICE].Value="Game Ended."+"\r\n"+"Tap Reload.";
			}
			
			
		}
		return aJSONClass;
	}
	
	/// <summary>
	/// Shows timer and score rounded down (12.7 shows as 12) under labels upper-cased from the
	/// current language, then the digits typed so far on their own line.
	/// </summary>
	protected override string GetGameStatus ()
	{
		string aString=string.Empty;
		
		aString+=""+string.Format("{0} : {1}\r\n",GetLangList()[""+MyLang][LANGKEY_TIMER].Value.ToUpper(),Mathf.FloorToInt(MyPlayingTimer))+
		string.Format("{0} : {1}\r\n",GetLangList()[""+MyLang][LANGKEY_SCORE].Value.ToUpper(),Mathf.FloorToInt(MyPlayingScore))+
		
		string.Format("\r\n{0}\r\n",""+MyString)+
		"";
		
		return aString;
	}
	
	
	
	
	protected virtual void SetUnits()
	{
		if(MyUnitSensor!=null)
		{
			MyGrid=new GameObject[MAX_SIDEUNITS,MAX_SIDEUNITS];
			
			GameObject aSensor=MyUnitSensor;
			GameObject aUnitSensor;
			
			Vector3 aVector=Vector3.zero;
			
			Color aColor=Color.white;
			
			for(int i=0;i<MAX_SIDEUNITS;i++)
			{
				for(int j=0;j<MAX_SIDEUNITS;j++)
				{
					// Each clone starts at the template's position and is parented to the platform
					// before scaling, so the quarter scale is relative to the platform's own
					// scale.
					aUnitSensor=Instantiate(aSensor, aSensor.transform.position, Quaternion.identity);
					aUnitSensor.transform.SetParent(MyPlatform.transform);
					
					aVector=Vector3.one;
					aVector=new Vector3(aVector.x/(float)MAX_SIDEUNITS,aVector.y/(float)MAX_SIDEUNITS,aVector.z);
					aUnitSensor.transform.localScale=aVector;
					
					aVector=aUnitSensor.transform.position;
					// z is one unit below the platform's z, keeping the cards off the platform's
					// plane.
					aVector=new Vector3(aVector.x,aVector.y,MyPlatform.transform.position.z-1f);
					
					// Steps i cells in x and j cells in y, shifts by half a cell to the cell
					// centre, then back by half the platform. E.g. with the template at the
					// platform centre cx, a 10-unit platform and 2.5-unit cells, i=0 lands at
					// cx-3.75 and i=3 at cx+3.75.
					aVector=new Vector3(aVector.x+i*aUnitSensor.GetComponent<Renderer>().bounds.size.x,
										aVector.y+j*aUnitSensor.GetComponent<Renderer>().bounds.size.y,
										aVector.z);
					
					aVector=new Vector3(aVector.x+0.5f*aUnitSensor.GetComponent<Renderer>().bounds.size.x,
										aVector.y+0.5f*aUnitSensor.GetComponent<Renderer>().bounds.size.y,
										aVector.z);
					
					aVector=new Vector3(aVector.x+MyPlatform.GetComponent<Renderer>().bounds.size.x*(-0.5f),
										aVector.y+MyPlatform.GetComponent<Renderer>().bounds.size.y*(-0.5f),
										aVector.z);
					aUnitSensor.transform.position=aVector;
					
					aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text=string.Empty;
					
					// Every card starts black and blank; only the lowest row is labelled below.
					aColor=COLOUR_UNITDEFAULT;
					aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card").gameObject.GetComponent<Renderer>().material.SetColor("_Color",aColor);
					
					MyGrid[i,j]=aUnitSensor;
				}
			}
			
			
			
			for(int i=0;i<MAX_SIDEUNITS;i++)
			{
				for(int j=0;j<MAX_SIDEUNITS;j++)
				{
					aUnitSensor=MyGrid[i,j];
					
					// Only j==0, the row with the lowest y, gets labels. Its columns become ✗, 0,
					// 1 and ✓ as x grows with i.
					if(j==0)
					{
						if(i==0)
						{
							aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text=BUTTONLABEL_NO;
						}
						if(i==1)
						{
							aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text=BUTTONLABEL_ZERO;
						}
						if(i==2)
						{
							aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text=BUTTONLABEL_ONE;
						}
						if(i==3)
						{
							aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text=BUTTONLABEL_YES;
						}
					}
					
				}
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// A tap in the ready state starts play and is then handled as a card press in the same call.
	/// In the ended state taps are ignored.
	/// </summary>
	protected override void SetTapUp (Vector3 aTapPos)
	{
		if(MyGameState==null)
		{
			return;
		}
		
		if(MyGameState.Equals(GAMESTATE_READY))
		{
			MyGameState=GAMESTATE_PLAYING;
		}
		
		if(MyGameState.Equals(GAMESTATE_ENDED))
		{
			return;
		}
		
		
		Vector3 aVector=new Vector3(aTapPos.x,aTapPos.y,0f);
		Ray aRay=GetComponent<Camera>().ScreenPointToRay(aVector);
		// Collects every collider along the ray; the loop acts on the first card it meets in the
		// returned array.
		RaycastHit[] aRaycastHits = Physics.RaycastAll(aRay, Mathf.Infinity);
		GameObject aGameObject=null;
		
		foreach (RaycastHit aRaycastHit in aRaycastHits)
		{
			
			aGameObject=aRaycastHit.collider.gameObject;
			
			// A hit counts only if it is the card itself and its parent is a grid clone. The
			// template sensor has no (Clone) name, so it is ignored.
			if(aGameObject.transform.parent.gameObject.name.StartsWith(""+GetModuleName()+" "+"Unit Sensor(Clone)"))
			{
				if(aGameObject.name.StartsWith(""+GetModuleName()+" "+"Unit Card"))
				{
					if(aGameObject.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(BUTTONLABEL_NO))
					{
						MyString=string.Empty;
					}
					
					if(aGameObject.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(BUTTONLABEL_YES))
					{
						SetProjectile();
					}
					
					
					if(aGameObject.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(BUTTONLABEL_ZERO))
					{
						// Appending and then cutting to two characters keeps the first two digits.
						// With MyString "01", a tap on 1 gives "011", which is cut back to "01".
						MyString+=BUTTONLABEL_ZERO;
						MyString=MyString.Substring(0,Mathf.Clamp(MyString.Length,0,2));
					}
					
					if(aGameObject.transform.Find("New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(BUTTONLABEL_ONE))
					{
						MyString+=BUTTONLABEL_ONE;
						MyString=MyString.Substring(0,Mathf.Clamp(MyString.Length,0,2));
					}
					
					
					
					
					// Any card, labelled or blank, ends the search, so at most one card acts per
					// tap.
					return;
				}
			}
		}
		
		
		return;
	}
	
	/// <summary>
	/// Runs after the base update. The platform is shown only while playing. Target and projectile
	/// clones move only while playing and visible, and are destroyed when not playing.
	/// </summary>
	protected override void SetUpdate ()
	{
		base.SetUpdate();
		GameObject[] aGameObjects=new GameObject[]{
			MyPlatform
		};
		foreach (GameObject aGameObject in aGameObjects)
		{
			if(MyGameState.Equals(GAMESTATE_PLAYING))
			{
				aGameObject.SetActive(true);
			}
			else
			{
				aGameObject.SetActive(false);
			}
		}
		
		
		// SetTarget and SetProjectile return early when a clone exists, so one Find per name
		// reaches the single clone of each.
		aGameObjects=new GameObject[]{
			GameObject.Find(GetModuleName()+" "+"Target(Clone)"),
			GameObject.Find(GetModuleName()+" "+"Projectile(Clone)")
		};
		foreach (GameObject aGameObject in aGameObjects)
		{
			if(aGameObject!=null)
			{
				if(MyGameState.Equals(GAMESTATE_PLAYING))
				{
					if(aGameObject.GetComponent<Renderer>().isVisible)
					{
						Vector3 aVector=aGameObject.transform.position;
						float aFloat=Time.deltaTime*1f;
						if(aGameObject.name.Equals(GetModuleName()+" "+"Target(Clone)"))
						{
							aFloat=Time.deltaTime*1f;
							aVector=new Vector3(aVector.x,aVector.y-0.1f,aVector.z);
						}
						if(aGameObject.name.Equals(GetModuleName()+" "+"Projectile(Clone)"))
						{
							aFloat=Time.deltaTime*10f;
							aVector=new Vector3(aVector.x,aVector.y+0.1f,aVector.z);
						}
						// MoveTowards aims 0.1 units ahead and caps the step at deltaTime times
						// the speed, so each frame moves min(0.1, dt*speed). The target falls at 1
						// unit per second. The projectile rises at 10 per second only while dt is
						// at most 0.01: at dt 0.02 it moves 0.1 per frame, about 5 per second.
						aGameObject.transform.position=Vector3.MoveTowards(aGameObject.transform.position,aVector,aFloat);
					}
				}
				else
				{
					Destroy(aGameObject);
				}
			}
		}
		
		
		// Spawns a target whenever none exists during play. Outside play the typed digits are
		// dropped.
		if(MyGameState.Equals(GAMESTATE_PLAYING))
		{
			SetTarget();
		}
		else
		{
			MyString=string.Empty;
		}
		
	}
	
	
	
	/// <summary>
	/// Adds 10 per hit; the projectile's collision handler calls this on the main camera.
	/// </summary>
	public virtual void SetScoreIncrement()
	{
		MyPlayingScore+=10;
	}
	
	
	
	/// <summary>
	/// Keeps at most one target: it returns if a clone is found, otherwise it spawns one under the
	/// layer scene, above a random column, labelled with that column's code.
	/// </summary>
	public virtual void SetTarget()
	{
		GameObject aGameObject=null;
		Vector3 aVector=Vector3.zero;
		
		aGameObject=GameObject.Find(GetModuleName()+" "+"Target(Clone)");
		if(aGameObject!=null)
		{
			return;
		}
		aGameObject=Instantiate(MyTarget, Vector3.zero, Quaternion.identity);
		aGameObject.transform.SetParent(MyLayerScene.transform);
		aGameObject.transform.localPosition=Vector3.zero;
		
		aVector=aGameObject.transform.position;
		
		GameObject aUnitSensor=null;
		
		// Random.Range with int bounds excludes the upper bound, so aInt is a column from 0 to 3.
		// The loop skips the other columns and breaks after that one.
		int aInt=Random.Range(0,MAX_SIDEUNITS);
		for(int i=0;i<MAX_SIDEUNITS;i++)
		{
			if(i!=aInt)
			{
				continue;
			}
			for(int j=0;j<MAX_SIDEUNITS;j++)
			{
				aUnitSensor=MyGrid[i,j];
				// Only the labelled cell in row 0 matches, giving that column's x and the top
				// row's y (index 3), while z stays the layer scene's. E.g. aInt 2 is the 1 column,
				// so the text is "10".
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_NO))
				{
					aVector=new Vector3(aUnitSensor.transform.position.x,
										MyGrid[i,MAX_SIDEUNITS-1].transform.position.y,
										aVector.z);
					aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text="00";
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_ZERO))
				{
					aVector=new Vector3(aUnitSensor.transform.position.x,
										MyGrid[i,MAX_SIDEUNITS-1].transform.position.y,
										aVector.z);
					aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text="01";
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_ONE))
				{
					aVector=new Vector3(aUnitSensor.transform.position.x,
										MyGrid[i,MAX_SIDEUNITS-1].transform.position.y,
										aVector.z);
					aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text="10";
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_YES))
				{
					aVector=new Vector3(aUnitSensor.transform.position.x,
										MyGrid[i,MAX_SIDEUNITS-1].transform.position.y,
										aVector.z);
					aGameObject.transform.Find("New Text").GetComponent<TextMesh>().text="11";
				}
			}
			break;
		}
		
		
		aGameObject.transform.position=aVector;
		
		
		// Non-kinematic with no gravity, so the body does not fall on its own and SetUpdate moves
		// it through the transform.
		aGameObject.GetComponent<Rigidbody>().isKinematic=false;
		aGameObject.GetComponent<Rigidbody>().useGravity=false;
		
		Color aColor=new Color(Random.value,Random.value,Random.value);
		aGameObject.GetComponent<Renderer>().material.SetColor("_Color",aColor);
		
		// A target still alive after 10 seconds is removed, which lets SetTarget spawn the next
		// one. This covers a missed or off-screen target, which no longer moves.
		Destroy(aGameObject,10f);
		
	}
	
	/// <summary>
	/// Fires only when no projectile is in flight and exactly two digits are typed; otherwise
	/// MyString is left as it is.
	/// </summary>
	public virtual void SetProjectile()
	{
		GameObject aGameObject=null;
		Vector3 aVector=Vector3.zero;
		
		aGameObject=GameObject.Find(GetModuleName()+" "+"Projectile(Clone)");
		if(aGameObject!=null)
		{
			return;
		}
		
		if(MyString==null)
		{
			return;
		}
		
		if(MyString.Length!=2)
		{
			return;
		}
		
		aGameObject=Instantiate(MyProjectile, Vector3.zero, Quaternion.identity);
		aGameObject.transform.SetParent(MyLayerScene.transform);
		aGameObject.transform.localPosition=Vector3.zero;
		
		aVector=aGameObject.transform.position;
		
		GameObject aUnitSensor=null;
		
		for(int i=0;i<MAX_SIDEUNITS;i++)
		{
			for(int j=0;j<MAX_SIDEUNITS;j++)
			{
				aUnitSensor=MyGrid[i,j];
				// Picks the column whose label maps to the typed code ("00" ✗, "01" 0, "10" 1,
				// "11" ✓) and starts the projectile at that labelled cell in the lowest row, below
				// the target's start. If MyString holds anything else, x and y stay at the layer
				// scene origin's.
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_NO))
				{
					if(MyString.Equals("00"))
					{
						aVector=new Vector3(aUnitSensor.transform.position.x,
										aUnitSensor.transform.position.y,
										aVector.z);
					}
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_ZERO))
				{
					if(MyString.Equals("01"))
					{
						aVector=new Vector3(aUnitSensor.transform.position.x,
										aUnitSensor.transform.position.y,
										aVector.z);
					}
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_ONE))
				{
					if(MyString.Equals("10"))
					{
						aVector=new Vector3(aUnitSensor.transform.position.x,
										aUnitSensor.transform.position.y,
										aVector.z);
					}
				}
				if(aUnitSensor.transform.Find(GetModuleName()+" "+"Unit Card/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(""+BUTTONLABEL_YES))
				{
					if(MyString.Equals("11"))
					{
						aVector=new Vector3(aUnitSensor.transform.position.x,
										aUnitSensor.transform.position.y,
										aVector.z);
					}
				}
			}
		}
		
		
		
		aGameObject.transform.position=aVector;
		
		
		aGameObject.GetComponent<Rigidbody>().isKinematic=false;
		aGameObject.GetComponent<Rigidbody>().useGravity=false;
		
		// The projectile lives 2 seconds unless it hits a target first.
		Destroy(aGameObject,2f);
		
		// The shot consumes the code, so a new one must be typed.
		MyString=string.Empty;
		
	}
	
	
}
