/*
 * Turret that repeatedly spawns allKillObjSrc at its FireTrans child. FireStart zeroes the timer,
 * sets a cool time of 5 s in preview mode or 25 s otherwise, and restarts CoolTimeCorou. The
 * coroutine adds frame time and spawns once each time a cool time has passed, and FireStop halts
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ALLKILLTurret : PlanetObject
{
    float totalTime = 0f;

    HashSet<Enemy> enemySet = new HashSet<Enemy>();

    float coolTime = 45f;
    float laserDuration = 0.7f;
    public GameObject allKillObjSrc;

    Transform myFireTrans;

    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.ALLKILL;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.allKill_Level - 1;

        totalTime = 0f;

        if (UIManager.Instance.IsPreviewOn)
            coolTime = 5f;
        else
            coolTime = 25f;

        // Stopping by name first keeps repeated FireStart calls from running two timers at once.
        StopCoroutine("CoolTimeCorou");
        StartCoroutine("CoolTimeCorou");
    }

    public override void FireStop()
    {
        StopCoroutine("CoolTimeCorou");
    }

    IEnumerator CoolTimeCorou()
    {
        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= coolTime)
            {
                // Subtracting instead of zeroing carries the overshoot into the next cycle, so the
                // average period stays at coolTime.
                totalTime -= coolTime;

                Instantiate(allKillObjSrc, myFireTrans.position, Quaternion.identity);
            }

            yield return null;
        }
    }

    public override void Upgrade()
    {
        
    }
}
