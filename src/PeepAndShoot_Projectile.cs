/*
 * Runs on each projectile clone. It inherits the camera class to share GetModuleName but overrides
 * setup, update, timer and tap handling, so a clone only refreshes its object lookups. When it
 * touches a target clone, it destroys the target, adds score through the main camera's
 * PeepAndShoot_MainCamera and destroys itself.
 */
using UnityEngine;
using System.Collections;


public class PeepAndShoot_Projectile : PeepAndShoot_MainCamera {


	public PeepAndShoot_Projectile () {
	}



	void Start () {
		SetStart();
	}



	void Update () {
		SetUpdate();
	}



	void OnCollisionEnter (Collision aCollision) {
		if (aCollision.collider.gameObject.name.StartsWith(GetModuleName() + " Target" + "(Clone)")) {
			Destroy(aCollision.collider.gameObject);
			MyMainCamera.GetComponent <PeepAndShoot_MainCamera>().SetScoreIncrement();
			Destroy(gameObject);
		}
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



	protected override void SetTapHold (Vector3 aTapPos) {
	}




	protected override void SetTapDown (Vector3 aTapPos) {
	}
}
