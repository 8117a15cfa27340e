/*
 * Handles each spawned projectile: on its first trigger contact it applies the main camera's
 * current season and then destroys itself. Autumn ploughs a sphere into the platform, winter turns
 * spheres white, summer harvests white spheres for score, and spring knocks out the bird copy. The
 * camera lifecycle methods it inherits are overridden so the projectile only looks up its scene
 * objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FourSeasons_Projectile : FourSeasons_MainCamera
{
	void Start()
	{
		SetStart();
	}

	void Update()
	{
		SetUpdate();
	}

	void OnTriggerEnter(Collider aCollider)
	{
		Color aColor;
		GameObject aHandler;

		// Autumn platform hit: a sphere parented to the platform is created with a non-white
		// color, so summer harvests and the bird ignore it until winter whitens it.
		if(aCollider.gameObject.name.StartsWith(GetModuleName() + " Platform") && MyMainCamera.GetComponent<FourSeasons_MainCamera>().GetDiscSeason().Equals(SEASON_AUTUMN))
		{
			aHandler = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			aHandler.transform.SetParent(MyPlatform.transform);
			Vector3 aVector3 = gameObject.transform.position;
			aHandler.transform.position = aVector3;
			aColor = new Color(0.64705882352f, 0.16470588235f, 0.16470588235f);
			aHandler.GetComponent<Renderer>().material.SetColor("_Color", aColor);
		}

		if(aCollider.gameObject.name.StartsWith("Sphere"))
		{
			if(MyMainCamera.GetComponent<FourSeasons_MainCamera>().GetDiscSeason().Equals(SEASON_WINTER))
			{
				aHandler = aCollider.gameObject;
				aColor = Color.white;
				aHandler.GetComponent<Renderer>().material.SetColor("_Color", aColor);
			}

			if(MyMainCamera.GetComponent<FourSeasons_MainCamera>().GetDiscSeason().Equals(SEASON_SUMMER))
			{
				aHandler = aCollider.gameObject;

				// Only spheres that are already white score in summer, so a sphere must be
				// ploughed and then planted before it can be harvested.
				if(aHandler.GetComponent<Renderer>().material.color.Equals(Color.white))
				{
					Destroy(aHandler);
					MyMainCamera.GetComponent<FourSeasons_MainCamera>().SetScoreIncrement();
				}
			}
		}

		// Bird body parts are children of the bird copy, so in spring the whole copy is destroyed
		// through the hit part's parent.
		if(aCollider.gameObject.transform.parent != null && aCollider.gameObject.transform.parent.gameObject.name.StartsWith(GetModuleName() + " Bird(Clone)") && MyMainCamera.GetComponent<FourSeasons_MainCamera>().GetDiscSeason().Equals(SEASON_SPRING))
		{
			aHandler = aCollider.gameObject.transform.parent.gameObject;
			Destroy(aHandler);
		}

		// The projectile is destroyed after any trigger contact, whether or not a season effect
		// applied.
		Destroy(gameObject);
	}

	/// <summary>
	/// Replaces the camera setup with just the object lookups and the English language setting.
	/// </summary>
	protected override void SetItems()
	{
		SetGameObjects();
		MyLang = PROPERTYKEY_ENGLISH;
	}

	protected override IEnumerator SetPlayingTimerStart()
	{
		yield return null;
	}

	protected override void SetUpdate()
	{
		SetGameObjects();
	}

	protected override void SetTapHold(Vector3 aTapPos){}
	protected override void SetTapDown(Vector3 aTapPos){}
}
