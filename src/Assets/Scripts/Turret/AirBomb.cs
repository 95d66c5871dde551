/*
 * Turret that periodically instantiates airBombObjSrc at its own position and plays a shockwave
 * sound. FireStart takes damage and cool time from the saved airbomb level, restarts FireCoroutine
 * and resets the shared totalTime. In preview mode the timer starts one second short of the cool
 * time, so the first blast comes after about a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AirBomb : PlanetObject
{
    Transform myFireTrans;

    float fireCoolTime = 0f;

    bool isFire = false;

    public GameObject airBombObjSrc;

    float totalTime;

    [SerializeField]
    float firePerSec = 2f;

    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.AIRBOMB;
    }

    void OnEnable()
    {
        // Default interval, replaced by FireStart.
        fireCoolTime = 1f / firePerSec;
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.airbomb_Level - 1;

        // The saved level counts from 1. Saved level 5 gives index 4, 18 damage and a cool time of
        // max(15 - 2, 8) = 13 s, and the 8 s floor is reached at index 14.
        damage = 10 + level * 2f;
        fireCoolTime = Mathf.Max(15f - (level * 0.5f), 8f);

        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");

        // StartCoroutine runs the coroutine up to its first yield right away, so resetting here
        // throws away the frame time that first step added.
        totalTime = 0f;

        if (UIManager.Instance.IsPreviewOn)
            totalTime = fireCoolTime - 1f;
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
    }

    IEnumerator FireCoroutine()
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

    void Fire()
    {
        AudioManager.Instance.PlaySFX("turret_shockwave");
        Instantiate(airBombObjSrc, transform.position, Quaternion.identity);
    }
}
