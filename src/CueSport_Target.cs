/*
 * Rides on each spawned ball as a component that reuses the main camera class but drops its tap
 * handling and its timer. Its update only refreshes object references and removes a ball that
 * falls ten units below the platform. A collision with the cue adds an extra push, and entering a
 * matching platform trigger awards points and removes the ball.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class CueSport_Target : CueSport_MainCamera 
{
	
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
	
	void OnCollisionEnter(Collision aCollision)
	{
		GameObject aGameObject = aCollision.collider.gameObject;
		
		if(aGameObject.name.StartsWith(GetModuleName() + " " + "Player"))
		{
			// Adds an impulse of twice the first contact's normal on top of the physical hit.
			gameObject.GetComponent<Rigidbody>().AddForce((aCollision.contacts[0].normal) * 2f, ForceMode.Impulse);
		}
	}
	
	void OnTriggerEnter(Collider aCollider)
	{
		GameObject aGameObject = aCollider.gameObject;
		
		// Because of the trailing space, the object named just with the module name and Platform
		// does not match; only objects whose names continue after it do.
		if(aGameObject.name.StartsWith(GetModuleName() + " " + "Platform" + " "))
		{
			//carry the score.
			MyMainCamera.GetComponent<CueSport_MainCamera>().SetScoreIncrement();
			// Removing the ball lets the main camera's SetTargetsSpawn place a new one.
			Destroy(gameObject);
		}
	}

	protected override void SetItems()
	{
		SetGameObjects();
		// Skips the rest of the base setup and sets only the references and the language.
		MyLang = PROPERTYKEY_ENGLISH;
	}

	protected override IEnumerator SetPlayingTimerStart()
	{
		yield return null;
	}

	protected override void SetUpdate()
	{
		SetGameObjects();
		
		if(MyPlatform != null)
		{
			// A ball more than ten units below the platform is removed without scoring.
			if(gameObject.transform.position.y < (MyPlatform.transform.position.y - 10f))
			{
				Destroy(gameObject);
			}
		}
	}
	
	protected override void SetTapHold(Vector3 aTapPos)
	{
		//do nothing.
	}

	protected override void SetTapDown(Vector3 aTapPos)
	{
		//do nothing.
	}

	protected override void SetTapUp(Vector3 aTapPos)
	{
		//do nothing: the main camera strikes the ball.
	}
}
