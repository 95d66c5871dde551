/*
 * Turret that fires pooled ProjectileAirDot shots along its FireTrans up direction at a fixed
 * interval. OnEnable sets a 4-second interval. FireStart takes damage and the projectile lifetime
 * from the saved airDot level and restarts FireCoroutine, whose local timer starts at zero on each
 * restart. Each shot passes this turret's durationTime to the projectile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AirDotTurret : PlanetObject
{
    Transform myFireTrans;

    float fireCoolTime = 0f;

    bool isFire = false;

    [SerializeField]
    float firePerSec = 2f;

    float durationTime = 3f;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.AIRDOT;
    }

    void OnEnable()
    {
        fireCoolTime = 4f;
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        // Replaces the interval with its reciprocal, so 2 shots per second gives 0.5 s.
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.airDot_Level - 1;

        // Saved level 1 gives index 0: 10 damage and a 3 s duration. Each level adds 10 damage and
        // 0.2 s, and the duration caps at 6 s from index 15.
        damage = 10 + level * 10f;
        durationTime = Mathf.Min(3f + level * 0.2f, 6f);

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
        // If the pool returns no object, this interval passes without a shot.
        if (ObjectPoolManager.TryGetNextObject(("ProjectileAirDot"), myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            ProjectileAirDot projectile = newObj.GetComponent<ProjectileAirDot>();
            if (projectile)
            {
                projectile.Fire(myFireTrans.up, 0.5f);
                projectile.durationTime = this.durationTime;
            }
        }
    }
}
