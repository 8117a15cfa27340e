/*
 * Runs a tap-to-shoot game on an 11 by 11 grid of unit cards laid over a square platform.
 * SetGameObjects finds the template objects by name, and SetItemsCustomise sizes the platform to
 * the view, builds and numbers the grid through SetUnits, and hides the target and projectile
 * templates. While the game is playing, each update keeps one target clone on a random cell, and
 * holding a tap on a cell launches a projectile clone toward the hit point. Hits are scored
 * through SetScoreIncrement, which the projectile's own collision handler calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;


public class PeepAndShoot_MainCamera : GameTemplate_MainCamera {


	
	/// <summary>
	/// Cells per side, which also sets each cell's scale (1/11 of the platform) and the number of
	/// numbering passes in SetUnits (floor of 5.5, so 5).
	/// </summary>
	protected const int MAX_SIDEUNITS = 11;

	protected const string DIGIT_ORIGIN = "0";



	
	public PeepAndShoot_MainCamera () {
	}

	
	protected GameObject MyUnitSensor {
		get;
		set;
	}

	protected GameObject MyPlatform {
		get;
		set;
	}

	/// <summary>
	/// Cell clones indexed [column, row], filled by SetUnits; SetTargetsSpawn reads cell positions
	/// from it, so it has to be built before play.
	/// </summary>
	protected GameObject[,] MyGrid {
		get;
		set;
	}



	protected GameObject MyTarget {
		get;
		set;
	}

	protected GameObject MyProjectile {
		get;
		set;
	}





	void Start () {
		SetStart();
	}
	
	
	
	void Update () {
		SetUpdate();
	}



	
	/// <summary>
	/// Prefix for every scene-object name looked up or matched here and in the projectile class,
	/// which inherits it.
	/// </summary>
	protected override string GetModuleName () {
		return GAMEITEM_PEEPANDSHOOT;
	}



	/// <summary>
	/// Each lookup runs only while its field is null, so repeated calls keep the first object found
	/// and retry only the missing ones.
	/// </summary>
	protected override void SetGameObjects () {
		base.SetGameObjects();

		if (MyUnitSensor == null) {
			MyUnitSensor = GameObject.Find(GetModuleName() + " Unit Sensor");
		}

		if (MyPlatform == null) {
			MyPlatform = GameObject.Find(GetModuleName() + " Platform");
		}

		if (MyTarget == null) {
			MyTarget = GameObject.Find(GetModuleName() + " Target");
		}

		if (MyProjectile == null) {
			MyProjectile = GameObject.Find(GetModuleName() + " Projectile");
		}
	}



	protected override void SetItemsCustomise () {
		// Removes cell clones left from an earlier setup before SetUnits makes a new set.
		DestroyByPrefix(MyUnitSensor.name + "(Clone)");

		GameObject aGO;
		if (MyUnitSensor != null) {
			aGO = MyUnitSensor.transform.Find(GetModuleName() + " Unit Card").gameObject;
			aGO.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}


		if (MyPlatform != null) {
			aGO = MyPlatform;
			
			Vector3 localScale = Vector3.one;
			// Height is the whole orthographic view (twice orthographicSize) and width is that
			// height times the screen aspect; the smaller of the two gives a square that fits. For
			// example, size 5 on a 1920x1080 screen gives 10 and 17.8, so the platform is 10 by
			// 10.
			localScale = new Vector3(localScale.x, GetComponent<Camera>().orthographicSize * 2, localScale.z);
			localScale = new Vector3(localScale.y * Screen.width / Screen.height, localScale.y, localScale.z);
			float aScale = Mathf.Min(localScale.x, localScale.y);
			localScale = new Vector3(aScale, aScale, localScale.z);
			aGO.transform.localScale = localScale;
			
			aGO.GetComponent<Renderer>().material.SetColor("_Color", Color.green);

			SetUnits();
		}


		if (MyGameMessage != null) {
			MyGameMessage.GetComponent<Renderer>().material.SetColor("_Color", Color.black);
		}


		// The template stays hidden, kinematic and without gravity, so it never moves. Clones copy
		// its components, including PeepAndShoot_Projectile, and SetProjectile turns each clone
		// into a dynamic body.
		if (MyProjectile != null) {
			MyProjectile.GetComponent<Renderer>().enabled = false;
			MyProjectile.AddComponent <Rigidbody>();
			MyProjectile.GetComponent <Rigidbody>().isKinematic = true ;
			MyProjectile.GetComponent <Rigidbody>().useGravity = false;
			MyProjectile.AddComponent <PeepAndShoot_Projectile>();
		}

		if (MyTarget != null) {
			MyTarget.GetComponent<Renderer>().enabled = false;
		}
	}



	/// <summary>
	/// Casts a ray through the tapped screen point, and each grid cell it hits is passed to
	/// SetProjectile, which launches only when no projectile clone exists.
	/// </summary>
	protected override void SetTapHold (Vector3 aTapPos) {
		Vector3 aPos = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray aRay = GetComponent<Camera>().ScreenPointToRay(aPos);
		RaycastHit[] aRaycastHits = Physics.RaycastAll(aRay, Mathf.Infinity);
		GameObject aGO;
		foreach (RaycastHit aRH in aRaycastHits) {
			if (aRH.collider.gameObject.name.StartsWith(MyUnitSensor.name + "(Clone)")) {
				aGO = aRH.collider.gameObject;

				SetProjectile (aRH.point);

				if (aGO.transform.Find(MyTarget.name + "(Clone)") != null) {
				}
			}
		}
	}



	/// <summary>
	/// The target check runs every frame, so a destroyed target is soon replaced.
	/// </summary>
	protected override void SetUpdate () {
		base.SetUpdate();

		SetTargetsSpawn();
	}



	protected virtual void SetUnits () {
		if (MyUnitSensor != null) {
			MyGrid = new GameObject[MAX_SIDEUNITS, MAX_SIDEUNITS];

			GameObject aGO = MyUnitSensor;
			GameObject aClone;
			Vector3 aV3;
			Color aColor;

			// Each clone is parented to the platform and scaled to 1/11 of it, then moved from the
			// sensor's position by i and j cell sizes plus half a cell, less half the platform.
			// For example, a 10-wide platform gives 0.909-wide cells, and column 0 is centred
			// 4.545 left of the starting point.
			for (int i = 0; i < MAX_SIDEUNITS; i ++) {
				for (int j = 0; j < MAX_SIDEUNITS; j ++) {
					aClone  = Instantiate(aGO, aGO.transform.position, Quaternion.identity);
					aClone.transform.SetParent(MyPlatform.transform);
					aV3 = Vector3.one;
					aV3 = new Vector3(aV3.x / MAX_SIDEUNITS, aV3.y / MAX_SIDEUNITS, aV3.z);
					aClone.transform.localScale = aV3;
					
					aV3 = aClone.transform.position;
					aV3 = new Vector3(aV3.x, aV3.y, MyPlatform.transform.position.z - 1);
					aV3 = new Vector3(aV3.x + i * aClone.GetComponent<Renderer>().bounds.size.x, aV3.y + j * aClone.GetComponent<Renderer>().bounds.size.y, aV3.z);
					aV3 = new Vector3(aV3.x + 0.5f * aClone.GetComponent<Renderer>().bounds.size.x, aV3.y + 0.5f * aClone.GetComponent<Renderer>().bounds.size.y, aV3.z);
					aV3 = new Vector3(aV3.x + MyPlatform.GetComponent<Renderer>().bounds.size.x * -0.5f, aV3.y + MyPlatform.GetComponent<Renderer>().bounds.size.y * -0.5f, aV3.z);
					aClone.transform.position = aV3;
					
					MyGrid[i, j] = aClone;
				}
			}

			// Pass a (0 to 4) turns a cell still reading "#" into a+1 when any of its four
			// neighbours reads a, so numbers spread one ring per pass out from cells reading 0 and
			// reach at most 5. At the edge, clamped indices point back to the cell itself, which
			// reads "#" and so never matches. A cell changed in pass a reads a+1, so it cannot
			// feed the same pass.
			for (int a = 0; a < Mathf.FloorToInt(MAX_SIDEUNITS / 2.0f); a ++) {
				for (int i = 0; i < MAX_SIDEUNITS; i ++) {
					for (int j = 0; j < MAX_SIDEUNITS; j ++) {

						// Only cells still reading "#" are considered; numbered cells are skipped
						// in later passes.
						if (!MyGrid[Mathf.Clamp(i, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(j, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals("#")) {
							continue;
						}

						// A cell that never gets a number stays black, because it is blackened on
						// every pass.
						aColor = Color.black;
						MyGrid[i, j].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<Renderer>().materials[0].color = aColor;
					
						if (MyGrid[Mathf.Clamp(i - 1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(j, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + a) ||
							 MyGrid[Mathf.Clamp(i + 1, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(j, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + a) ||
							 MyGrid[Mathf.Clamp(i, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(j - 1, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + a) ||
							 MyGrid[Mathf.Clamp(i, 0, MAX_SIDEUNITS - 1), Mathf.Clamp(j + 1, 0, MAX_SIDEUNITS - 1)].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text.Trim().Equals(string.Empty + a)
							) {
							MyGrid[i, j].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<TextMesh>().text = string.Empty + (a + 1);
							
							// The grey level falls with each ring as 1 - a/5.5, so pass 0 gives
							// white and pass 4 gives about 0.27.
							aColor = new Color(1.0f - a / ((float) MAX_SIDEUNITS / 2), 1.0f - a / ((float) MAX_SIDEUNITS / 2), 1.0f - a / ((float) MAX_SIDEUNITS / 2));
							MyGrid[i, j].transform.Find(GetModuleName() + " Unit Card" + "/New Text").gameObject.GetComponent<Renderer>().materials[0].color = aColor;
						}
					}
				}
			}
		}
	}



	/// <summary>
	/// Clears the instruction, timer, score and ending entries for every language and fills them
	/// only for English; the instruction joins the module's own name entry, "Tap To Play." and the
	/// goal line.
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
				aJC[string.Empty + aKey][LANGKEY_INSTRUCTIONS].Value = string.Format("{0}\r\n{1}\r\nGoal: Aim At\r\n{2}", string.Empty + aJC[string.Empty + aKey][string.Empty + GetModuleName()].Value, "Tap To Play.", "Target");
					
				aJC[string.Empty + aKey][LANGKEY_TIMER].Value = "Timer";
				aJC[string.Empty + aKey][LANGKEY_SCORE].Value = "Score";
				aJC[string.Empty + aKey][LANGKEY_ENDINGNOTICE].Value = "Game Ended.\r\nTap Reload.";
			}
		}
		
		return aJC;
	}



	/// <summary>
	/// Only one target clone exists at a time. A new one goes on a random cell (Random.Range with
	/// ints gives 0 to 10), one unit lower on z than the cell, in a random colour.
	/// </summary>
	protected virtual void SetTargetsSpawn () {
		if (!MyGameState.Equals(GAMESTATE_PLAYING)) {
			return;
		}

		GameObject aObject = GameObject.Find (MyTarget.name + "(Clone)");
		if (aObject != null) {
			return;
		}
		
		
		Vector3 aPos;
		GameObject aClone;
		Color aColor;

		Vector2 aIJIndex = new Vector2(Random.Range(0, MAX_SIDEUNITS), Random.Range(0, MAX_SIDEUNITS));
		
		aObject = MyTarget;
		aClone = Instantiate (aObject, aObject.transform.position, aObject.transform.rotation);
		aPos = MyGrid[Mathf.FloorToInt(aIJIndex.x), Mathf.FloorToInt(aIJIndex.y)].transform.position;
		aPos = new Vector3(aPos.x, aPos.y, aPos.z - 1);
		aClone.transform.position = aPos;

		
		aColor = new Color(Random.value, Random.value, Random.value);
		aClone.GetComponent <Renderer>().material.SetColor("_Color", aColor);
		aClone.GetComponent <Renderer>().enabled = true;
	}



	/// <summary>
	/// As with targets, only one projectile exists at a time; Destroy after two seconds frees the
	/// slot even after a miss, and a hit destroys the projectile at once through its collision
	/// handler.
	/// </summary>
	protected virtual void SetProjectile (Vector3 aPoint) {
		if (!MyGameState.Equals(GAMESTATE_PLAYING)) {
			return;
		}


		GameObject aObject;
		aObject = GameObject.Find (MyProjectile.name + "(Clone)");
		if (aObject != null) {
			return;
		}


		aObject = MyProjectile;

		Vector3 aPos;
		GameObject aClone = Instantiate (aObject, aObject.transform.position, aObject.transform.rotation);

		aPos = aObject.transform.position;
		// The clone starts one template height above the template.
		aPos = new Vector3(aPos.x, aPos.y + aObject.GetComponent<Renderer>().bounds.size.y, aPos.z);
		aClone.transform.position = aPos;
		
		Color aColor = new Color(Random.value, Random.value, Random.value);
		aClone.GetComponent<Renderer>().material.SetColor("_Color", aColor);
		aClone.GetComponent<Renderer>().enabled = true;
		
		// One physics step's worth, so the same tap gives the same launch at any frame rate. At
		// a step of 1/60 s the factor is 2.
		float aProjectileStrength = Time.fixedDeltaTime * 120;
		aClone.GetComponent<Rigidbody>().isKinematic = false;
		aClone.GetComponent<Rigidbody>().useGravity = true;
		// The impulse is the hit point's own world position times the strength, so the point's
		// distance from the world origin sets both direction and size, not the projectile's offset
		// to it.
		aClone.GetComponent<Rigidbody>().AddForceAtPosition(aPoint * aProjectileStrength, aClone.transform.position, ForceMode.Impulse);

		Destroy(aClone, 2.0f);
	}



	/// <summary>
	/// Called by PeepAndShoot_Projectile on each target hit.
	/// </summary>
	public virtual void SetScoreIncrement () {
		MyPlayingScore += 10;
	}
}
