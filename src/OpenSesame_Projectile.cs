/*
 * Drives a launched projectile clone. It reuses the camera base class for startup, but its frame
 * update only looks up references and it ignores taps. When it touches a gate half of a target
 * whose gates are all open, it removes the target clones, adds score on the main camera and
 * destroys itself.
 */
using UnityEngine;

public class OpenSesame_Projectile : OpenSesame_MainCamera
{
    // Use this for initialization
    void Start()
    {
        SetStart();
    }
    // Update is called once per frame
    void Update()
    {
        SetUpdate();
    }
    private void OnCollisionEnter(Collision aCollision)
    {
        // A gate half's parent is its gate copy, and that copy's parent is the target root.
        if (aCollision.collider.gameObject.name.StartsWith(GetModuleName() + " Target Gate "))
        {
            SetScoreHandle(aCollision.collider.gameObject.transform.parent.parent.gameObject);
        }
    }

    protected override void SetItems()
    {
        SetGameObjects();

        MyLang = PROPERTYKEY_ENGLISH;
    }

    protected override System.Collections.IEnumerator SetPlayingTimerStart()
    {
        yield return null;
    }

    protected override void SetUpdate()
    {
        SetGameObjects();
    }

    protected override void SetTapHold(Vector3 aTapPos)
    {
    }

    protected override void SetTapDown(Vector3 aTapPos)
    {
    }

    protected virtual void SetScoreHandle(GameObject aGo)
    {
        if (aGo.GetComponent<OpenSesame_Target>().IsAllOpened())
        {
            DestroyByPrefix(GetModuleName() + " Target(Clone)");

            MyMainCamera.GetComponent<OpenSesame_MainCamera>().SetScoreIncrement();

            Destroy(gameObject);
        }
    }
}
