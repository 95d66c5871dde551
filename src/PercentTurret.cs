/*
 * Fires three-shot laser bursts on a fixed cadence while active. FireStart takes damage from the
 * saved percent level and starts a timer coroutine. Each period, that coroutine launches a
 * separate burst coroutine. Each burst takes pooled projectiles at the fire point, aims them along
 * its up axis and copies the current damage onto them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PercentTurret : PlanetObject
{
    public Transform myFireTrans;

    private float fireCoolTime;
    private bool isFire;
    [SerializeField]
    private float firePerSec = 2;
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        myTurretType = ETURRET.PERCENT;
    }
    void OnEnable()
    {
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
        // Level 1 gives damage 5 and level 4 gives 5 + 1*3 = 8. The fixed 0.6 s period set here
        // replaces whatever SetFirePerSec or Upgrade last set, so Upgrade's changes last only
        // until the next FireStart.
        int myLevel = PlayerInfo.Instance.myData.percent_Level - 1;
        damage = 5 + 1 * myLevel;
        fireCoolTime = 0.6f;
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        // Bursts run as their own unnamed coroutines, so a burst already under way keeps firing
        // its remaining shots after this stop.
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
                // Subtracting rather than resetting carries the overshoot into the next period, so
                // the cadence does not drift with frame time.
                totalTime -= fireCoolTime;
                StartCoroutine(Fire());
            }

            yield return null;
        }
    }

    IEnumerator Fire()
    {
        GameObject newObj = null;
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        for (int i = 0; i < 3; i++)
        {
            if (ObjectPoolManager.TryGetNextObject("ProjectileLaser", myFireTrans.position, myFireTrans.rotation, out newObj))
            {
                AudioManager.Instance.PlaySFX("turret_missile_shoot");
                Projectile projectile = newObj.GetComponent<Projectile>();
                if (projectile)
                {
                    projectile.Fire(myFireTrans.up);
                }
                Attack att = newObj.GetComponent<Attack>();
                att.damage = damage;
            }
            yield return wait;
        }

    }

}
