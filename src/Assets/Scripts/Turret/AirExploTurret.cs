/*
 * Turret that fires pooled ProjectileAirExplo shots from FireTrans and copies its damage into each
 * one. FireStart sets damage and fire rate from the saved airExplo level and restarts
 * FireCoroutine. The coroutine's local timer subtracts the interval on each shot, so leftover time
 * carries over. Shots get 0.5 or 0.9 as their second Fire argument, depending on preview mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AirExploTurret : PlanetObject
{
    Transform myFireTrans;

    float fireCoolTime = 0f;

    bool isFire = false;

    [SerializeField]
    float firePerSec = 2f;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.AIREXPLOSION;
    }

    void OnEnable()
    {
        // A 4 s interval applies until FireStart replaces it.
        fireCoolTime = 4f;
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.airExplo_Level - 1;

        damage = 10 + level * 10f;
        // The rate starts at 1 shot per second and rises 0.1 per level, capped at 2. Index 5 gives
        // 1.5 shots per second, an interval of about 0.667 s, and the cap applies from index 10.
        SetFirePerSec(Mathf.Min(1f + level * 0.1f, 2f));

        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
    }

    IEnumerator FireCoroutine()
    {
        float totalTime = 0f;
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
        if (ObjectPoolManager.TryGetNextObject(("ProjectileAirExplo"), myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            ProjectileAirExplo projectile = newObj.GetComponent<ProjectileAirExplo>();
            if (projectile)
            {
                // Copied before Fire so each projectile carries the damage for the turret's
                // current level.
                projectile.damage = damage;

                if (UIManager.Instance.IsPreviewOn)
                {
                   projectile.Fire(myFireTrans.up, 0.5f);
                }
                else
                    projectile.Fire(myFireTrans.up, 0.9f);
            }
        }
    }
}
