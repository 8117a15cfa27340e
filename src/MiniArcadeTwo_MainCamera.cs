/*
 * Unity camera behaviour that forms the base of an arcade collection: on start it forces landscape
 * orientation, finds its message text by name, makes its camera orthographic, starts a per-frame
 * mouse-polling coroutine and loads the home menu scene. Start and Update only forward to the
 * virtual SetStart and SetUpdate, and setup, naming and tap handling are virtual too, so an
 * override changes that step alone. Two JSON tables, rebuilt on each call and keyed by the
 * GAMEITEM constants, map each game to its scene name and to its English display name; SetSceneGo
 * reads the first one to switch scenes. Static helpers pull one coordinate out of a vector string
 * and capitalise a word's first letter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
public class MiniArcadeTwo_MainCamera : MonoBehaviour {
	/// <summary>
	/// Each GAMEITEM value is used as a key in both GetGameList and GetLangList, so changing one
	/// value changes both tables' keys.
	/// </summary>
	public const string GAMEITEM_MINIARCADETWO = "MiniArcadeTwo";
	public const string PROPERTYKEY_GAMESCENENAME = "gamescenename";
	public const string PROPERTYKEY_GAMEDATE = "gamedate";
	public const string PROPERTYKEY_ENGLISH = "english";
	public const string GAMEITEM_HOMEMENU = "HomeMenu";
	public const string GAMEITEM_GAMETEMPLATE = "GameTemplate";
	public const string GAMEITEM_AFLIP = "Aflip";
	public const string GAMEITEM_PEEPANDSHOOT = "PeepAndShoot";
	public const string GAMEITEM_MYISLANDS = "MyIslands";
	public const string GAMEITEM_SPINMOVE = "SpinMove";
	public const string GAMEITEM_CUESPORT = "CueSport";
	public const string GAMEITEM_TRASHDASH = "TrashDash";
	public const string GAMEITEM_CCTV = "CCTV";
	public const string GAMEITEM_ABACUSLADDER = "AbacusLadder";
	public const string GAMEITEM_OPENSESAME = "OpenSesame";
	public const string GAMEITEM_ODDLESSEVENMORE = "OddlessEvenmore";
	public const string GAMEITEM_FOURSEASONS = "FourSeasons";
	public const string GAMEITEM_TAPPINGAPE = "TappingApe";
	public const string GAMEITEM_LOGICONDIARYER = "LogiconDiaryer";
	public const string GAMEITEM_INZOMBIA = "Inzombia";
	public const string GAMEITEM_FORCESANDTHUGS = "ForcesAndThugs";
	public const string GAMEITEM_FIGHTERFINGERS = "FighterFingers";
	public const string GAMEITEM_BYTESHOT = "ByteShot";
	public const string ASCII_NONE = "";
	protected GameObject MyGameMessage { get; set; }
	protected GameObject MyMainCamera { get; set; }
	/// <summary>
	/// Loop condition for SetTapStart; setting it false stops tap polling on the coroutine's next
	/// pass.
	/// </summary>
	protected bool MyFlagStarted{ get; set; }
	protected string MyLang { get; set; }
	void Start(){
		SetStart ();
	}
	void Update(){
		SetUpdate ();
	}
	/// <summary>
	/// Base start-up always ends by loading the home menu scene, so overriding SetStart is how a
	/// scene avoids jumping there.
	/// </summary>
	protected virtual void SetStart(){
		SetReset ();
		SetSceneGo(GAMEITEM_HOMEMENU);
	}
	protected virtual void SetUpdate(){}
	/// <summary>
	/// The flag is set before the coroutine starts because StartCoroutine runs SetTapStart up to
	/// its first yield at once, and a false flag would end the loop immediately. StopAllCoroutines
	/// comes first so calling SetReset again restarts polling instead of running a second loop
	/// beside the first.
	/// </summary>
	protected virtual void SetReset(){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		SetItems();
		MyFlagStarted = true;
		StopAllCoroutines ();
		StartCoroutine (SetTapStart());
	}
	/// <summary>
	/// Each object is looked up only while its property is null, so a found object is kept across
	/// calls; GameObject.Find returns null when no active object has that name, which SetItems
	/// guards against.
	/// </summary>
	protected virtual void SetGameObjects(){
		if (MyGameMessage == null) {
			MyGameMessage = GameObject.Find (GetModuleName() + " Game Message");
		}
		if (MyMainCamera == null) {
			MyMainCamera = GameObject.Find (GetModuleName() + " Main Camera");
		}
	}
	/// <summary>
	/// With the base value, the lookups in SetGameObjects search for "MiniArcadeTwo Game Message"
	/// and "MiniArcadeTwo Main Camera".
	/// </summary>
	protected virtual string GetModuleName(){
		return GetAppName() + string.Empty;
	}
	protected string GetAppName(){
		return GAMEITEM_MINIARCADETWO;
	}
	/// <summary>
	/// Clears and centres the message text only if SetGameObjects found it. The camera line needs a
	/// Camera component on this same object; without one GetComponent returns null and setting
	/// orthographic throws.
	/// </summary>
	protected virtual void SetItems(){
		SetGameObjects ();
		MyLang = PROPERTYKEY_ENGLISH;
		if (MyGameMessage != null) {
			MyGameMessage.GetComponent<TextMesh> ().text = string.Empty;
			MyGameMessage.GetComponent<TextMesh> ().alignment = TextAlignment.Center;
			MyGameMessage.GetComponent<TextMesh> ().anchor = TextAnchor.UpperCenter;
		}
		if (gameObject != null) {
			gameObject.GetComponent<Camera>().orthographic = true;
		}
	}
	/// <summary>
	/// Matches by name prefix among active objects only; a null or empty prefix becomes "" and so
	/// matches, and destroys, every active object.
	/// </summary>
	protected void DestroyByPrefix(string aPrefix){
		GameObject[] vGameObjects = FindObjectsOfType<GameObject> ();
		foreach(GameObject vItem in vGameObjects){
			if (vItem.name.StartsWith (string.Empty + aPrefix)) {
				Destroy(vItem);
			}
		}
	}
	/// <summary>
	/// First gives all 20 keys empty scene-name and date fields, then fills them in through the
	/// branch whose key matches. A key added to the array without its own branch keeps an empty
	/// scene name, which SetSceneGo would then load.
	/// </summary>
	protected JSONClass GetGameList(){
		JSONClass vOut = JSON.Parse ("{}").AsObject;
		string[] vKeyList = new string[] {
			GAMEITEM_MINIARCADETWO,
			GAMEITEM_HOMEMENU,
			GAMEITEM_GAMETEMPLATE,
			GAMEITEM_AFLIP,
			GAMEITEM_PEEPANDSHOOT,
			GAMEITEM_MYISLANDS,
			GAMEITEM_SPINMOVE,
			GAMEITEM_CUESPORT,
			GAMEITEM_TRASHDASH,
			GAMEITEM_CCTV,
			GAMEITEM_ABACUSLADDER,
			GAMEITEM_OPENSESAME,
			GAMEITEM_ODDLESSEVENMORE,
			GAMEITEM_FOURSEASONS,
			GAMEITEM_TAPPINGAPE,GAMEITEM_LOGICONDIARYER,
			GAMEITEM_INZOMBIA,
			GAMEITEM_FORCESANDTHUGS,
			GAMEITEM_FIGHTERFINGERS,
			GAMEITEM_BYTESHOT
		};
		foreach (string vKeyItem in vKeyList) {
			vOut[string.Empty+vKeyItem] = new JSONClass ();
		}
		// Only child nodes are written inside this loop, so the set of keys being enumerated does
		// not change.
		foreach (KeyValuePair<string, JSONNode> vKeyItemPair in vOut.AsObject) {
			string vKeyItem = vKeyItemPair.Key;
			vOut [string.Empty+vKeyItem] [PROPERTYKEY_GAMESCENENAME] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [PROPERTYKEY_GAMEDATE] = new JSONData (string.Empty);
			if(vKeyItem.Equals(GAMEITEM_MINIARCADETWO)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_miniarcadetwo";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-05-30";
			}
			if(vKeyItem.Equals(GAMEITEM_HOMEMENU)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_homemenu";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-05-30";
			}
			if(vKeyItem.Equals(GAMEITEM_GAMETEMPLATE)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_gametemplate";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-05-31";
			}
			if(vKeyItem.Equals(GAMEITEM_AFLIP)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_aflip";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-05-31";
			}
			if(vKeyItem.Equals(GAMEITEM_PEEPANDSHOOT)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_peepandshoot";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-02";
			}
			if(vKeyItem.Equals(GAMEITEM_MYISLANDS)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_myislands";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-03";
			}
			if(vKeyItem.Equals(GAMEITEM_SPINMOVE)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_spinmove";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-08";
			}
			if(vKeyItem.Equals(GAMEITEM_CUESPORT)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_cuesport";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-10";
			}
			if(vKeyItem.Equals(GAMEITEM_TRASHDASH)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_trashdash";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-12";
			}
			if(vKeyItem.Equals(GAMEITEM_CCTV)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_cctv";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-13";
			}
			if(vKeyItem.Equals(GAMEITEM_ABACUSLADDER)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_abacusladder";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-14";
			}
			if(vKeyItem.Equals(GAMEITEM_OPENSESAME)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_opensesame";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-06-15";
			}
			if(vKeyItem.Equals(GAMEITEM_ODDLESSEVENMORE)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_oddlessevenmore";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-07-21";
			}
			if(vKeyItem.Equals(GAMEITEM_FOURSEASONS)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_fourseasons";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-08-09";
			}
			if(vKeyItem.Equals(GAMEITEM_TAPPINGAPE)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_tappingape";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-08-15";
			}
			if(vKeyItem.Equals(GAMEITEM_LOGICONDIARYER)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_logicondiaryer";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-08-17";
			}
			if(vKeyItem.Equals(GAMEITEM_INZOMBIA)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_inzombia";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-08-22";
			}
			if(vKeyItem.Equals(GAMEITEM_FORCESANDTHUGS)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_forcesandthugs";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-08-25";
			}
			if(vKeyItem.Equals(GAMEITEM_FIGHTERFINGERS)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_fighterfingers";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-09-30";
			}
			if(vKeyItem.Equals(GAMEITEM_BYTESHOT)){
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMESCENENAME].Value = "scene_byteshot";
				vOut[string.Empty+vKeyItem][PROPERTYKEY_GAMEDATE].Value = "2015-10-17";
			}
		}
		return vOut;
	}
	/// <summary>
	/// English is the only language key, so the table has one child with one display name per game.
	/// Every game entry starts empty and is filled by the English branch; a new language key would
	/// need its own branch or keep empty names.
	/// </summary>
	protected virtual JSONClass GetLangList(){
		JSONClass vOut = JSON.Parse ("{}").AsObject;
		string[] vKeyList = new string[] {
			PROPERTYKEY_ENGLISH
		};
		foreach (string vKeyItem in vKeyList) {
			vOut[string.Empty+vKeyItem] = new JSONClass ();
		}
		foreach (KeyValuePair<string, JSONNode> vKeyItemPair in vOut.AsObject) {
			string vKeyItem = vKeyItemPair.Key;
			vOut [string.Empty+vKeyItem] [GAMEITEM_MINIARCADETWO] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_HOMEMENU] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_GAMETEMPLATE] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_AFLIP] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_PEEPANDSHOOT] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_MYISLANDS] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_SPINMOVE] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_CUESPORT] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_TRASHDASH] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_CCTV] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_ABACUSLADDER] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_OPENSESAME] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_ODDLESSEVENMORE] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_FOURSEASONS] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_TAPPINGAPE] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_LOGICONDIARYER] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_INZOMBIA] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_FORCESANDTHUGS] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_FIGHTERFINGERS] = new JSONData (string.Empty);
			vOut [string.Empty+vKeyItem] [GAMEITEM_BYTESHOT] = new JSONData (string.Empty);
			if(vKeyItem.Equals(PROPERTYKEY_ENGLISH)){
				vOut[string.Empty+vKeyItem][GAMEITEM_MINIARCADETWO].Value = "Mini Arcade Two";
				vOut[string.Empty+vKeyItem][GAMEITEM_HOMEMENU].Value = "Home Menu";
				vOut[string.Empty+vKeyItem][GAMEITEM_GAMETEMPLATE].Value = "Game Template";
				// Aflip and Inzombia use their key string itself as the display name.
				vOut[string.Empty+vKeyItem][GAMEITEM_AFLIP].Value = GAMEITEM_AFLIP;
				vOut[string.Empty+vKeyItem][GAMEITEM_PEEPANDSHOOT].Value = "Peep And Shoot";
				vOut[string.Empty+vKeyItem][GAMEITEM_MYISLANDS].Value = "My Islands";
				vOut[string.Empty+vKeyItem][GAMEITEM_SPINMOVE].Value = "Spin Move";
				vOut[string.Empty+vKeyItem][GAMEITEM_CUESPORT].Value = "Cue Sport";
				vOut[string.Empty+vKeyItem][GAMEITEM_TRASHDASH].Value = "Trash Dash";
				vOut[string.Empty+vKeyItem][GAMEITEM_CCTV].Value = "Closed-Circuit Television";
				vOut[string.Empty+vKeyItem][GAMEITEM_ABACUSLADDER].Value = "Abacus Ladder";
				vOut[string.Empty+vKeyItem][GAMEITEM_OPENSESAME].Value = "Open Sesame";
				vOut[string.Empty+vKeyItem][GAMEITEM_ODDLESSEVENMORE].Value = "Oddless Evenmore";
				vOut[string.Empty+vKeyItem][GAMEITEM_FOURSEASONS].Value = "Four Seasons";
				vOut[string.Empty+vKeyItem][GAMEITEM_TAPPINGAPE].Value = "Tapping Ape";
				vOut[string.Empty+vKeyItem][GAMEITEM_LOGICONDIARYER].Value = "Logicon Diaryer";
				vOut[string.Empty+vKeyItem][GAMEITEM_INZOMBIA].Value = GAMEITEM_INZOMBIA;
				vOut[string.Empty+vKeyItem][GAMEITEM_FORCESANDTHUGS].Value = "Forces And Thugs";
				vOut[string.Empty+vKeyItem][GAMEITEM_FIGHTERFINGERS].Value = "Fighter Fingers";
				vOut[string.Empty+vKeyItem][GAMEITEM_BYTESHOT].Value = "Byte Shot";
			}
		}
		return vOut;
	}
	/// <summary>
	/// Polls the left mouse button once per frame for as long as MyFlagStarted stays true.
	/// Clearing the flag ends the loop on its next pass. On the frame a press begins,
	/// GetMouseButton is also true, so SetTapHold runs before SetTapDown on that same pass.
	/// </summary>
	protected virtual IEnumerator SetTapStart(){
		while (MyFlagStarted) {
			if (Input.GetMouseButton (0)) {
				SetTapHold(Input.mousePosition);
			}
			if(Input.GetMouseButtonDown(0)){
				SetTapDown(Input.mousePosition);
			}
			if(Input.GetMouseButtonUp(0)){
				SetTapUp(Input.mousePosition);
			}
			// Polled once per frame, as the button's down and up hold for one frame.
			yield return null;
		}
	}
	/// <summary>
	/// The screen position's depth is set to 0 before ScreenPointToRay turns it into a ray from
	/// this camera. RaycastAll with infinite length collects every collider along that ray, and
	/// Unity does not sort these hits by distance.
	/// </summary>
	protected virtual void SetTapDown(Vector3 aTapPos){
		Vector3 vTapPos = new Vector3(aTapPos.x, aTapPos.y, 0);
		Ray vRay = gameObject.GetComponent<Camera>().ScreenPointToRay(vTapPos);
		RaycastHit[] vRayHits = Physics.RaycastAll(vRay, Mathf.Infinity);
		foreach(RaycastHit vRayHitItem in vRayHits){
			if (vRayHitItem.collider.gameObject.Equals (vRayHitItem.collider.gameObject)) {}
		}
	}
	protected virtual void SetTapHold(Vector3 aTapPos){}
	protected virtual void SetTapUp(Vector3 aTapPos){}
	/// <summary>
	/// Rebuilds the whole game table on each call, then loads the scene named under the given key;
	/// for example, passing HomeMenu loads scene_homemenu.
	/// </summary>
	protected void SetSceneGo(string aGameItem){
		Application.LoadLevel(GetGameList()[string.Empty + aGameItem][PROPERTYKEY_GAMESCENENAME].Value);
	}
	/// <summary>
	/// Same prefix matching as DestroyByPrefix, so an empty or null prefix returns every active
	/// object. The result is an untyped ArrayList, and callers must cast each item back to
	/// GameObject.
	/// </summary>
	protected ArrayList GetGameObjectsByPrefix(string aPrefix){
		ArrayList vOut = new ArrayList ();
		GameObject[] vGameObjects = FindObjectsOfType<GameObject> ();
		foreach(GameObject vItem in vGameObjects){
			if (vItem.name.StartsWith (string.Empty + aPrefix)) {
				vOut.Add(vItem);
			}
		}
		return vOut;
	}
	/// <summary>
	/// Strips brackets and splits on commas, so "(1.5, 2, 3)" with index 1 gives "2". An index past
	/// the last part returns an empty string, and the index must not be negative because the guard
	/// only bounds it from above.
	/// </summary>
	public static string GetUnserialisedVectorCoord(string aSerialisedVector, int aCoord){
		string vOut = string.Empty;
		string vSerialisedVector = aSerialisedVector.Trim ();
		vSerialisedVector = vSerialisedVector.Replace ("(", string.Empty);
		vSerialisedVector = vSerialisedVector.Replace (")", string.Empty);
		string[] vCoords = vSerialisedVector.Split (new string[] { "," }, StringSplitOptions.None);
		if (vCoords.Length - 1 >= aCoord) {
			vOut = vCoords [aCoord].Trim ();
		}
		return vOut;
	}
	/// <summary>
	/// Uppercases only the first character under the current culture, so "hello world" becomes
	/// "Hello world"; null or empty input throws ArgumentException.
	/// </summary>
	public static string GetFirstCharToUpper(string input){
		if(string.IsNullOrEmpty(input))
			throw new ArgumentException("ARGH!");
		return input.Substring(0,1).ToUpper() + input.Substring(1);
	}
}
