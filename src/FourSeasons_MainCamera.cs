/*
 * Runs a four-seasons farming minigame from the main camera. A disc turns while play is on, and
 * its Y angle picks the current season. The season decides what a tap-spawned projectile does on
 * the platform. Taps spawn the projectiles, a bird clone chases planted spheres during spring, and
 * seasons seen are recorded in MySeasons. The round ends on reaching autumn after all four seasons
 * have been recorded. FourSeasons_Projectile reads GetDiscSeason and calls SetScoreIncrement on
 * this component to apply each season's effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
public class FourSeasons_MainCamera : GameTemplate_MainCamera
{
	/// <summary>
	/// The text after "season_" must match the disc child suffixes "Spring", "Summer", "Autumn" and
	/// "Winter" once its first letter is capitalized. SetTapDown builds child names from it, and
	/// GetGameStatus shows it.
	/// </summary>
	public const string SEASON_SPRING = "season_spring";
	public const string SEASON_SUMMER = "season_summer";
	public const string SEASON_AUTUMN = "season_autumn";
	public const string SEASON_WINTER = "season_winter";

	protected const string LANGKEY_SEASON = "langkey_season";

	/// <summary>
	/// GetGameStatus strips the "seasonaction_" prefix, so the rest is what the player sees as the
	/// action.
	/// </summary>
	protected const string SEASONACTION_SPRING = "seasonaction_protect";
	protected const string SEASONACTION_SUMMER = "seasonaction_produce";
	protected const string SEASONACTION_AUTUMN = "seasonaction_plough";
	protected const string SEASONACTION_WINTER = "seasonaction_planting";

	protected GameObject MyPlatform{ get; set;}
	protected GameObject MyDisc{ get; set;}
	protected GameObject MyProjectile{ get; set;}
	protected GameObject MyBird{ get; set;}

	protected Vector3 MySpringPosFirst;
	protected float MyAngleFirst;
	/// <summary>
	/// Works as a set of seasons seen this round: keys are season ids, so a repeated season
	/// overwrites its own entry instead of adding one.
	/// </summary>
	protected JSONClass MySeasons;

	void Start()
	{
		SetStart();
	}

	void Update()
	{
		SetUpdate();
	}

	protected override string GetModuleName()
	{
		return GAMEITEM_FOURSEASONS;
	}

	/// <summary>
	/// Each lookup runs only while its field is null, so the scene search happens once per object
	/// and later calls reuse the result.
	/// </summary>
	protected override void SetGameObjects()
	{
		base.SetGameObjects();

		if(MyPlatform == null)
		{
			MyPlatform = GameObject.Find(GetModuleName() + " Platform");
		}

		if(MyDisc == null)
		{
			MyDisc = GameObject.Find(GetModuleName() + " Disc");
		}

		if(MyProjectile == null)
		{
			MyProjectile = GameObject.Find(GetModuleName() + " Projectile");
		}

		if(MyBird == null)
		{
			MyBird = GameObject.Find(GetModuleName() + " Bird");
		}
	}

	protected override void SetItems()
	{
		base.SetItems();

		if(gameObject != null)
		{
			// The layer system is detached before the camera turns so that it keeps its world
			// placement, then reattached afterwards.
			MyLayerSystem.transform.SetParent(null);
			GameObject aHandler = gameObject;
			Quaternion aQuaternion = aHandler.transform.rotation;
			// These steps build the Euler angles (90, 0, 180), which point the camera straight
			// down at the stage.
			Vector3 aVector3 = Vector3.zero;
			aVector3 = new Vector3(aVector3.x, aVector3.y, 180);
			aVector3 = new Vector3(90, aVector3.y, aVector3.z);
			aQuaternion.eulerAngles = aVector3;
			aHandler.transform.rotation = aQuaternion;
			MyLayerSystem.transform.SetParent(gameObject.transform);
			MyGameMessage.transform.RotateAround(gameObject.transform.position, gameObject.transform.right, -90);
		}

		SetItemsCustomise();
	}

	protected override void SetItemsCustomise()
	{
		base.SetItemsCustomise();

		GameObject aHandler;
		Vector3 aVector3;

		if(MyPlatform != null)
		{
			aHandler = MyPlatform;
			aVector3 = Vector3.one;
			// Fits the platform to the view. With orthographic size 5 on a 16:9 screen the height
			// is 10 and the width is 17.78, so the smaller value, 10, becomes both the X and Y
			// scale, and Z stays 1.
			aVector3 = new Vector3(aVector3.x, gameObject.GetComponent<Camera>().orthographicSize * 2, aVector3.z);
			aVector3 = new Vector3(aVector3.y * ((float)Screen.width / (float)Screen.height), aVector3.y, aVector3.z);
			float aScaleToUse = Mathf.Min(aVector3.x, aVector3.y);
			aVector3 = new Vector3(aScaleToUse, aScaleToUse, aVector3.z);
			aHandler.transform.localScale = aVector3;
			aHandler.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
		}

		if(MyGameMessage != null)
		{
			aHandler = MyGameMessage;
			aHandler.GetComponent<Renderer>().material.SetColor("_Color", Color.gray);
		}

		if(MyDisc != null)
		{
			aHandler = MyDisc;
			aVector3 = Vector3.one;
			aVector3 *= 4;
			// Gives a scale of (4, 1, 4): wide in X and Z, with unit thickness in Y.
			aVector3 = new Vector3(aVector3.x, Vector3.one.y, aVector3.z);
			aHandler.transform.localScale = aVector3;
			aHandler.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

			// SetTapDown reads these segment colors back to tint each projectile, so a segment's
			// color is also its projectile's color.
			aHandler.transform.Find(aHandler.name + " Spring").gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
			aHandler.transform.Find(aHandler.name + " Summer").gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
			aHandler.transform.Find(aHandler.name + " Autumn").gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
			aHandler.transform.Find(aHandler.name + " Winter").gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.blue);
		}

		if(MyBird != null)
		{
			aHandler = MyBird;
			foreach(Transform c in aHandler.transform)
			{
				GameObject aChild = c.gameObject;
				aChild.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}
	}

	protected override void SetTapDown(Vector3 aTapPos)
	{
		// The first tap only starts play and spawns nothing; taps after the round has ended are
		// ignored.
		if(MyGameState.Equals(GAMESTATE_READY))
		{
			MyGameState = GAMESTATE_PLAYING;
			return;
		}
		else if(MyGameState.Equals(GAMESTATE_ENDED))
		{
			return;
		}

		GameObject aHandler;
		Color aColor;
		Vector3 aPointTapped = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray aRaycast = gameObject.GetComponent<Camera> ().ScreenPointToRay(aPointTapped);
		// Every hit on the platform along the ray spawns its own projectile.
		RaycastHit[] aRaycastHitAll = Physics.RaycastAll(aRaycast, float.PositiveInfinity);

		foreach(RaycastHit aRaycastHit in aRaycastHitAll)
		{
			if(aRaycastHit.collider.gameObject.Equals(MyPlatform))
			{
				aPointTapped = aRaycastHit.point;
				// The projectile appears at the camera's height above the point hit, so gravity
				// drops it onto the platform.
				aPointTapped = new Vector3(aPointTapped.x, gameObject.transform.position.y, aPointTapped.z);
				aHandler = Instantiate(MyProjectile, aPointTapped, Quaternion.identity);

				if(aHandler.GetComponent<Rigidbody>() == null)
				{
					aHandler.AddComponent<Rigidbody>();
				}

				aHandler.GetComponent<Rigidbody>().useGravity = true;
				aHandler.GetComponent<Rigidbody>().isKinematic = false;
				aHandler.GetComponent<Rigidbody>().AddTorque(aPointTapped, ForceMode.Impulse);
				// As a trigger, the projectile passes through objects and reports contacts to
				// FourSeasons_Projectile.OnTriggerEnter.
				aHandler.GetComponent<Collider>().isTrigger = true;
				// In summer, "season_summer" becomes "summer", which must resolve to the child
				// "<disc name> Summer". That child is colored red, so the projectile is red.
				aColor = MyDisc.transform.Find(MyDisc.name + " " + MiniArcadeTwo_MainCamera.GetFirstCharToUpper(GetDiscSeason().Replace("season_", string.Empty))).GetComponent<Renderer>().material.color;
				aHandler.GetComponent<Renderer>().material.SetColor("_Color", aColor);
				aHandler.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

				if(aHandler.GetComponent<FourSeasons_Projectile>() == null)
				{
					aHandler.AddComponent<FourSeasons_Projectile>();
				}

				// If nothing triggers it first, the projectile is removed after 2.5 seconds.
				Destroy(aHandler, 2.5f);
			}
		}
	}

	protected override JSONClass GetLangList()
	{
		JSONClass aLangList = base.GetLangList();

		// Every language gets the five keys reset to empty. Only English is then filled in, so
		// other languages show blank text.
		foreach(KeyValuePair<string, JSONNode> aNode in aLangList)
		{
			string aKey = aNode.Key;
			aLangList[string.Empty + aKey][LANGKEY_INSTRUCTIONS] = new JSONData(string.Empty);
			aLangList[string.Empty + aKey][LANGKEY_TIMER] = new JSONData(string.Empty);
			aLangList[string.Empty + aKey][LANGKEY_SCORE] = new JSONData(string.Empty);
			aLangList[string.Empty + aKey][LANGKEY_ENDINGNOTICE] = new JSONData(string.Empty);
			aLangList[string.Empty + aKey][LANGKEY_SEASON] = new JSONData(string.Empty);

			if(aKey.Equals(PROPERTYKEY_ENGLISH))
			{
				// The instructions start with the value stored under this module's name for the
				// language, followed by the play and goal lines.
				aLangList[string.Empty + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\n{2}\r\n", string.Empty + aLangList[string.Empty + aKey][string.Empty + GetModuleName()].Value, "Tap To Play.\r\n", "Goal: Taps To\r\nFarm and Harvest");
				aLangList[string.Empty + aKey][LANGKEY_TIMER].Value = "Timer";
				aLangList[string.Empty + aKey][LANGKEY_SCORE].Value = "Score";
				aLangList[string.Empty + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
				aLangList[string.Empty + aKey][LANGKEY_SEASON].Value = "Season";
			}
		}

		return aLangList;
	}

	protected override string GetGameStatus()
	{
		string aString = string.Empty;
		// Produces three upper-cased lines such as "SEASON: SPRING", "SCORE: 0" and "ACTION:
		// PROTECT".
		aString += string.Format("{0}: {1}\r\n", GetLangList()[string.Empty + MyLang][LANGKEY_SEASON].Value, GetDiscSeason().Replace("season_", string.Empty));
		aString += string.Format("Score: {0}\r\n", MyPlayingScore);
		aString += string.Format("Action: {0}\r\n", GetSeasonAction(GetDiscSeason()).Replace("seasonaction_", string.Empty));
		aString = aString.ToUpper();
		return aString;
	}

	protected override IEnumerator SetPlayingTimerStart()
	{
		// The countdown does not start until the first tap switches the state to playing.
		while(!MyGameState.Equals(GAMESTATE_PLAYING))
		{
			yield return null;
		}

		MyPlayingTimer = Mathf.FloorToInt(GetPlayingTimerTotalSeconds());

		// Counts down one unit per second, and stops early if the state leaves playing.
		while(MyGameState.Equals(GAMESTATE_PLAYING) && MyPlayingTimer > 0)
		{
			MyPlayingTimer -= 1;
			yield return new WaitForSeconds(1);
		}

		yield return null;
	}

	protected override void SetStart()
	{
		base.SetStart();

		SetGameObjects();

		if(MyDisc != null)
		{
			GameObject aHandler = MyDisc;
			MySpringPosFirst = aHandler.transform.Find(aHandler.name + " Spring").position;
			MyAngleFirst = Mathf.Atan2(MySpringPosFirst.y, MySpringPosFirst.x) * Mathf.Rad2Deg;
		}
	}

	protected override void SetReset()
	{
		base.SetReset();
		SetGameObjects();
		// MySeasons is assigned only here, so the Count check in SetUpdate depends on a reset
		// having run before play begins.
		MySeasons = JSONNode.Parse("{}") as JSONClass;
	}
		
	protected override void SetUpdate()
	{
		base.SetUpdate();

		Vector3 aVector3;
		Quaternion aQuaternion;
		float aSpeed;
		GameObject aHandler;
		string aTxt;

		if(MyDisc != null)
		{
			// The disc turns once for each stage child that is not the disc. With one such child
			// it turns 10 degrees per second, and more children make it faster.
			for(int i = 0; i < MyLayerStage.transform.childCount; i++)
			{
				if(MyLayerStage.transform.GetChild(i).gameObject.Equals(MyDisc) == false)
				{
					aHandler = MyDisc;

					if(MyGameState.Equals(GAMESTATE_PLAYING))
					{
						aSpeed = 10 * Time.deltaTime;
						aQuaternion = aHandler.transform.rotation;
						aVector3 = aQuaternion.eulerAngles;
						aVector3 = new Vector3(aVector3.x, aVector3.y, aVector3.z);
						aQuaternion.eulerAngles = aVector3;
						aHandler.transform.RotateAround(aHandler.transform.position, aHandler.transform.up, aSpeed);

						aTxt = GetDiscSeason();

						// GetDiscSeason returns an empty string only for angles outside 0 to 360,
						// and this guard keeps that value out of the set.
						if(aTxt.Trim().Equals(string.Empty) == false)
						{
							MySeasons[aTxt] = new JSONData(string.Empty);
							MySeasons[aTxt].Value = aTxt;
						}

						// Starting in spring, the first autumn finds only 3 seasons recorded. The
						// round therefore ends at the second autumn, after winter has made the
						// count 4.
						if(aTxt.Equals(SEASON_AUTUMN) && MySeasons.Count >= 4)
						{
							MyGameState = GAMESTATE_ENDED;
						}
					}
				}
			}
		}

		if(MyBird != null)
		{
			aHandler = MyBird;

			if(MyGameState.Equals(GAMESTATE_PLAYING))
			{
				aTxt = GetDiscSeason();

				if(aTxt.Equals(SEASON_SPRING))
				{
					// Unity appends "(Clone)" to instantiated names, so this finds the bird copy
					// made on an earlier spring frame. The first spring frame creates it.
					GameObject aObject = GameObject.Find(MyBird.name + "(Clone)");

					if(aObject == null)
					{
						aObject = Instantiate(aHandler, MyBird.transform.position, MyBird.transform.rotation);
					}
					else
					{
						foreach(Transform c in MyPlatform.transform)
						{
							GameObject child = c.gameObject;
							
							if(child.name.Equals("Sphere"))
							{
								Color aColor = child.GetComponent<Renderer>().material.color;

								// Only white spheres are targets. These are spheres already turned
								// white by a winter hit, and ploughed but unplanted spheres are
								// skipped.
								if(aColor.Equals(Color.white) == false)
								{
									continue;
								}

								aSpeed = Time.deltaTime * 5;
								aObject.transform.position = Vector3.MoveTowards(aObject.transform.position, c.position, aSpeed);
								// Tilting 90 degrees, looking at the target at the bird's own
								// height, then tilting back by -90 degrees turns the bird toward
								// the target without pitching it.
								aObject.transform.RotateAround(aObject.transform.position, aObject.transform.right, 90);
								aVector3 = c.position;
								aVector3 = new Vector3(aVector3.x, aObject.transform.position.y, aVector3.z);
								aObject.transform.LookAt(aVector3);
								aObject.transform.RotateAround(aObject.transform.position, aObject.transform.right, -90);

								// MoveTowards lands exactly on the target once it is within one
								// step, so exact equality does occur, and the sphere is then
								// eaten.
								if(aObject.transform.position.Equals(c.position))
								{
									Destroy(child.gameObject);
								}

								// Only the first white sphere found is chased in each frame.
								break;
							}
						}
					}
				}

				// The bird copy exists only during spring. It is removed as soon as another season
				// starts, and also whenever play stops.
				if(aTxt.Equals(SEASON_SPRING) == false)
				{
					GameObject aObject = GameObject.Find(MyBird.name + "(Clone)");

					if(aObject != null)
					{
						Destroy(aObject);
					}
				}
			}

			if(MyGameState.Equals(GAMESTATE_PLAYING) == false)
			{
				GameObject aObject = GameObject.Find(MyBird.name + "(Clone)");

				if(aObject != null)
				{
					Destroy(aObject);
				}
			}
		}
	}

	public virtual string GetDiscSeason()
	{
		string aString;
		GameObject aHandler = MyDisc;
		aString = string.Empty;
		// Each 90-degree quarter of the disc's Y angle is one season. For example, 135 degrees
		// gives summer and 300 degrees gives winter. MyDisc must not be null.
		float aDiscAngle = aHandler.transform.eulerAngles.y;

		if(aDiscAngle >= 0 && aDiscAngle < 90)
		{
			aString = SEASON_SPRING;
		}
		if(aDiscAngle >= 90 && aDiscAngle < 180)
		{
			aString = SEASON_SUMMER;
		}
		if(aDiscAngle >= 180 && aDiscAngle < 270)
		{
			aString = SEASON_AUTUMN;
		}
		if(aDiscAngle >= 270 && aDiscAngle < 360)
		{
			aString = SEASON_WINTER;
		}

		return aString;
	}
		
	protected virtual string GetSeasonAction(string aSeason)
	{
		// Any string that is not a known season id gives an empty action.
		string aString = string.Empty;

		if(aSeason.Equals(SEASON_SPRING))
		{
			aString = SEASONACTION_SPRING;
		}
		if(aSeason.Equals(SEASON_SUMMER))
		{
			aString = SEASONACTION_SUMMER;
		}
		if(aSeason.Equals(SEASON_AUTUMN))
		{
			aString = SEASONACTION_AUTUMN;
		}
		if(aSeason.Equals(SEASON_WINTER))
		{
			aString = SEASONACTION_WINTER;
		}

		return aString;
	}

	public virtual void SetScoreIncrement()
	{
		// FourSeasons_Projectile calls this once for each white sphere harvested in summer.
		MyPlayingScore += 10;
	}
}
