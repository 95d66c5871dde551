/*
 * Turret that periodically instantiates empObjSrc at FireTrans and plays the crowd-control sound.
 * FireStart restarts CoolTimeCorou and then sets the cool time from the saved level. In preview
 * mode the timer begins one second before the first spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class CrowdControl : PlanetObject
{
    float totalTime = 0f;

    HashSet<Enemy> enemySet = new HashSet<Enemy>();

    float coolTime = 5f;
    float laserDuration = 0.7f;
    public GameObject empObjSrc;

    Transform myFireTrans;


    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.CROWDCONTROL;
    }

    public override void FireStart()
    {
        totalTime = 0f;

        // The coroutine's first step runs inside StartCoroutine, before coolTime is updated below,
        // so that step compares against the previous cool time.
        StopCoroutine("CoolTimeCorou");
        StartCoroutine("CoolTimeCorou");

        int level = PlayerInfo.Instance.myData.crowdControl_Level - 1;

        // Drops 0.125 s per level from 6 s to a floor of 2.5 s, which is reached at index 28;
        // index 8 gives 5 s.
        coolTime = Mathf.Max(6f - (level * 0.125f), 2.5f);

        if (UIManager.Instance.IsPreviewOn)
            totalTime = coolTime - 1f;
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
                totalTime -= coolTime;

                Instantiate(empObjSrc, myFireTrans.position, Quaternion.identity);
                AudioManager.Instance.PlaySFX("turret_cc");
            }

            yield return null;
        }
    }

    public override void Upgrade()
    {
        

        
    }
}
