/*
 * Enemy-side turret that every 2 seconds fires a burst of three pooled EnemyLaserProjectile shots
 * 0.3 s apart along FireTrans up. It plays the Fire animation while active and Idle when stopped.
 * FireStart sets damage from the saved percent level and restarts FireCoroutine. Each interval
 * starts its own Fire coroutine, so bursts keep the 2 s cadence. FireStop stops only
 * FireCoroutine, so a burst that has already begun runs to its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyPercentTurret : PlanetObject
{
    public Transform myFireTrans;

    float fireCoolTime = 0f;

    bool isFire = false;

    Animator anim;

    [SerializeField]
    float firePerSec = 2f;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        // Replaces the inspector-assigned value with the child found by name.
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.PERCENT;
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        fireCoolTime = 1f / firePerSec;
        // anim comes from Awake and is used here without a check, so the object needs an Animator
        // among its children.
        anim.Play("Idle");
    }

    public override void Upgrade()
    {
        damage += 10f;
        firePerSec += 1f;
        SetFirePerSec(firePerSec);
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.percent_Level - 1;
        // Saved level 1 gives 5 damage, and each level adds 1.
        damage = 5f + level;
        fireCoolTime = 2f;
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
        anim.Play("Fire");
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
        anim.Play("Idle");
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
                StartCoroutine(Fire());
            }
            yield return null;
        }
    }

    IEnumerator Fire()
    {
        GameObject newObj = null;
        // One WaitForSeconds is reused for every gap in the burst.
        WaitForSeconds wait = new WaitForSeconds(0.3f);
        for (int i = 0; i < 3; i++)
        {
            // If the pool returns nothing, the 0.3 s wait still follows, so later shots keep their
            // timing.
            if (ObjectPoolManager.TryGetNextObject(("EnemyLaserProjectile"), myFireTrans.position, myFireTrans.rotation, out newObj))
            {
                AudioManager.Instance.PlaySFX("turret_missile_shoot");
                Projectile projectile = newObj.GetComponent<Projectile>();
                if (projectile)
                {
                    projectile.Fire(myFireTrans.up);
                }
                newObj.transform.localScale = new Vector3(3f, 3f, 3f);
            }
            yield return wait;
        }
        yield break;
    }
}
