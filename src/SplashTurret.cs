/*
 * Fires one pooled splash projectile per period from its fire point along its up axis. FireStart
 * sets the level-based damage and restarts a timer coroutine, but leaves the period set by
 * OnEnable or SetFirePerSec.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashTurret : PlanetObject
{
    Transform myFireTrans;

    float fireCoolTime;
    bool isFire;
    [SerializeField]
    private float firePerSec = 2;
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        myTurretType = ETURRET.SPLASH;
    }
    void OnEnable()
    {
        // The default of 2 shots per second gives a 0.5 s period. A firePerSec of zero makes the
        // period infinite, so nothing fires.
        fireCoolTime = 1 / firePerSec;
    }
    public override void Upgrade()
    {
        damage += 10;
        firePerSec += 1;

        SetFirePerSec(firePerSec);
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1 / firePerSec;
    }

    public override void FireStart()
    {
        int myLevel = PlayerInfo.Instance.myData.splash_Level - 1;
        // Level 1 deals 10 damage and level 6 deals 10 + 2*5 = 20.
        damage = 10 + 2 * myLevel;
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
    }

    IEnumerator FireCoroutine()
    {
        float totalTime = 0;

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

    void Fire()
    {
        GameObject newObj = null;
        if (ObjectPoolManager.TryGetNextObject("ProjectileSplash", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            ProjectileSplash projectile = newObj.GetComponent<ProjectileSplash>();
            if (projectile)
            {
                projectile.Fire(myFireTrans.up);
                // Damage is copied only when a ProjectileSplash component exists, and only after
                // the projectile is launched.
                projectile.damage = damage;
            }
        }
    }

}
