/*
 * Launches ProjectileGravity shots from FireTrans every fireCoolTime seconds, passing each the
 * duration derived from the gravity level. OnEnable sets the interval to 4 seconds. FireStart sets
 * damage and durationTime, restarts FireCoroutine and, in preview mode, preloads the shared
 * totalTime so the first shot comes after about one second.
 */
using UnityEngine;
using System.Collections;

public class GravityTurret : PlanetObject
{
    private Transform myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    private float durationTime = 3f;

    float totalTime = 0f;

    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.GRAVITY;
    }

    void OnEnable()
    {
        fireCoolTime =  4f;
    }
    #endregion

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    #region fire
    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.gravity_Level - 1;
        damage = 10 + level * 10;
        // Duration starts at 4 seconds, grows 0.25 per level and caps at 10, e.g. level 9 gives 6.
        durationTime = Mathf.Min(4f + level * 0.25f, 10f);
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
        // The coroutine has already run its first step by now, but it reads the shared field, so
        // this reset still governs the first shot.
        totalTime = 0f;

        if (UIManager.Instance.IsPreviewOn)
        {
            // With the 4 second interval this leaves 1 second until the first shot.
            totalTime = fireCoolTime - 1f;
        }
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
    }


    private IEnumerator FireCoroutine()
    {
        

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= fireCoolTime)
            {
                totalTime -= fireCoolTime;

                Fire();
            }

            yield return null;
        }
    }

    private void Fire()
    {
        GameObject newObj = null;
        if (ObjectPoolManager.TryGetNextObject("ProjectileGravity", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            ProjectileGravity mainProjectile = newObj.GetComponent<ProjectileGravity>();
            if (mainProjectile != null)
            {
                // durationTime is set before Fire so the projectile gets this turret's level
                // value.
                mainProjectile.durationTime = durationTime;
                mainProjectile.Fire(myFireTrans.up,0.5f);
            }
        }
    }

    #endregion
}
