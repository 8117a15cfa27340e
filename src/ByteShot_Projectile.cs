/*
 * Runs on the projectile as a cut-down copy of the camera class: its update only re-finds scene
 * objects, the tap handlers and the playing timer do nothing, and setup only turns off shadows.
 * Its collision handler scores hits against target clones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ByteShot_Projectile : ByteShot_MainCamera
{
	public ByteShot_Projectile ()
	{
	}
	
	
	
	void Start()
	{
		SetStart();
	}
	
	// Update is called once per frame
	void Update()
	{
		SetUpdate();
	}
	
	/// <summary>
	/// On touching a target clone, it removes both objects and adds 10 to the score on the main
	/// camera's component, not on this copy.
	/// </summary>
	void OnCollisionEnter(Collision aCollision)
	{
		if(aCollision.collider.gameObject.name.StartsWith(GetModuleName()+" "+"Target(Clone)"))
		{
			Destroy(aCollision.collider.gameObject);
			
			MyMainCamera.GetComponent<ByteShot_MainCamera>().SetScoreIncrement();
			
			Destroy(gameObject);
		}
	}
	
	protected override void SetItems ()
	{
		SetGameObjects();
		
		MyLang=PROPERTYKEY_ENGLISH;
		
		SetItemsCustomise();
		
	}
	
	protected override IEnumerator SetPlayingTimerStart ()
	{
		yield return null;
	}
	
	
	protected override void SetUpdate ()
	{
		SetGameObjects();
		
	}
	
	protected override void SetTapHold (Vector3 aTapPos)
	{
		
	}
	protected override void SetTapDown (Vector3 aTapPos)
	{
		
	}
	
	protected override void SetItemsCustomise ()
	{
		if(gameObject!=null)
		{
			GameObject aGameObject=gameObject;
			aGameObject.GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
		}
		
	}
	
}
