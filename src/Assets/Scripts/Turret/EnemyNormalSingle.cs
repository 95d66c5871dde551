/*
 * Enemy-side turret that fires single pooled EnemyProjectile shots along FireTrans up at a set
 * rate. FireStart sets 0.7 shots per second, about 1.43 s between shots, and restarts
 * FireCoroutine, and FireStop stops it. Each shot plays a sound, calls Projectile.Fire if that
 * component is present, and sets the object's scale to 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyNormalSingle : PlanetObject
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
        this.myTurretType = ETURRET.NORMAL_SINGLE;
    }

    void OnEnable()
    {
        fireCoolTime = 1f / firePerSec;
    }

    public override void Upgrade()
    {
        damage += 10f;
        firePerSec += 1f;
        // Recomputes the interval from the raised rate; a later FireStart sets the rate back to
        // 0.7.
        SetFirePerSec(firePerSec);
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        firePerSec = 0.7f;
        SetFirePerSec(firePerSec);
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
                // Subtracting keeps the overshoot, so over time the shot count matches the rate.
                totalTime -= fireCoolTime;
                Fire();
            }

            yield return null;
        }
    }

    void Fire()
    {
        GameObject newObj = null;
        if (ObjectPoolManager.TryGetNextObject(("EnemyProjectile"), myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            Projectile projectile = newObj.GetComponent<Projectile>();
            if (projectile)
            {
                projectile.Fire(myFireTrans.up);
            }

            // Set on every shot that gets an object, whether or not a Projectile component was
            // found.
            newObj.transform.localScale = new Vector3(3f, 3f, 3f);
        }
    }
}
