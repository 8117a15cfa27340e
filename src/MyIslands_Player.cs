/*
 * Drives the player object: it inherits the camera class but replaces setup, update and tap
 * handling. The player only keeps itself on the tile plane and reacts to physics triggers. On
 * entering a tile it stores the tile's grid coordinates in a static property, marks any target
 * there as taken through the camera's instance, and ends the game once every target is taken.
 * SetStart adds the trigger collider and kinematic rigidbody that make those trigger events
 * arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class MyIslands_Player : MyIslands_MainCamera
{
    //CUSTOMISE FIELDS

    public static Vector2 MyGridPos
    {
        get;
        set;
    }

    //CUSTOMISE FIELDS

    // Use this for initialization
    void                                                Start                       ()
    {
        SetStart                                        ();
    }

    // Update is called once per frame
    void                                                Update                      ()
    {
        SetUpdate                                       ();
    }

    void                                                OnTriggerEnter              (Collider aCollider)
    {
        // Only tile clones carry this name prefix; other colliders are ignored.
        if (aCollider.gameObject.name.StartsWith(GetModuleName() + " Unit Sensor(Clone)") == true)
        {
            // The grid coordinates come from the camera's instance, which holds the grid SetUnits
            // filled. The result is stored statically so the camera's GetGameStatus can read it.
            MyGridPos                                   = MyMainCamera.GetComponent<MyIslands_MainCamera>().GetUnitSensorCoord(aCollider.gameObject);
            if (aCollider.gameObject.transform.Find(GetModuleName() + " Target(Clone)") != null)
            {
                GameObject go                           = aCollider.gameObject.transform.Find(GetModuleName() + " Target(Clone)").gameObject;
                MyMainCamera.GetComponent<MyIslands_MainCamera>().SetTerritoryTaken(go, true);
                // Checked after every capture, so the game ends on the entry that takes the last
                // target.
                if (MyMainCamera.GetComponent<MyIslands_MainCamera>().IsWon() == true)
                {
                    MyMainCamera.GetComponent<MyIslands_MainCamera>().SetFinish();
                }
            }
        }
    }

    //CUSTOMISE METHODS

    protected override void                             SetItems                    ()
    {
        SetGameObjects                                  ();
        MyLang                                          = PROPERTYKEY_ENGLISH;
    }

    protected override IEnumerator                      SetPlayingTimerStart        ()
    {
        yield return                                    null;
    }

    protected override void                             SetUpdate                   ()
    {
        // Runs each frame in place of the base update. Cached lookups search only while null, and
        // the player is pinned to the tiles' plane at platform z - 1 while the camera moves it in
        // x and y.
        SetGameObjects                                  ();
        Vector3 playerPos                               = gameObject.transform.position;
        playerPos                                       = new Vector3(playerPos.x, playerPos.y, MyPlatform.transform.position.z - 1);
        gameObject.transform.position                   = playerPos;
    }

    /// <summary>
    /// Left empty so taps are handled by the camera's SetTapHold, which moves this object.
    /// </summary>
    protected override void                             SetTapHold                  (Vector3 aTapPos)
    {
    }

    protected override void                             SetTapDown                  (Vector3 aTapPos)
    {
    }

    protected override void                             SetStart                    ()
    {
        base.SetStart                                   ();
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
        }

        Vector3 size                                    = Vector3.one;
        // The trigger box is four times deeper on z than on x and y.
        size                                            = new Vector3(size.x, size.y, size.z * 4);
        gameObject.GetComponent<BoxCollider>().size     = size;
        gameObject.GetComponent<BoxCollider>().isTrigger = true;

        // Unity sends trigger events only when a Rigidbody is involved. Kinematic with no gravity
        // means physics never moves the player; only code does.
        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }

        gameObject.GetComponent<Rigidbody>().useGravity = false;
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    //CUSTOMISE METHODS
}
