/*
 * Each period, fires one pooled projectile from every transform in myFireTrans along that point's
 * up axis, playing a shot sound for each projectile. FireStart recomputes damage and fire rate
 * from the saved level and restarts the timer coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YTurret : PlanetObject
{
    public Transform[] myFireTrans;

    float fireCoolTime;
    bool isFire;
    [SerializeField]
    private float firePerSec = 2;
    public override void Awake()
    {
        base.Awake();
        myTurretType = ETURRET.Y;
    }
    void OnEnable()
    {
        fireCoolTime = 1 / firePerSec;
    }
    public override void Upgrade()
    {
        // FireStart recomputes both damage and rate, so changes made here last only until the next
        // FireStart.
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
        int myLevel = PlayerInfo.Instance.myData.y_Level - 1;
        damage = 5 + 1.3f * myLevel;
        // The rate climbs by 0.03 shots per second per level and is capped at 4. Level 11 gives
        // 2.3 shots per second, a period of about 0.435 s, with damage 5 + 1.3*10 = 18.
        firePerSec = Mathf.Min((2 + 0.03f * myLevel), 4);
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
        float totalTime = 0;

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= fireCoolTime)
            {
                // Only one volley fires per frame; any excess time carries over to later frames.
                totalTime -= fireCoolTime;
                Fire();
            }

            yield return null;
        }
    }

    void Fire()
    {
        GameObject newObj = null;
        foreach(var trans in myFireTrans)
        {
            if (ObjectPoolManager.TryGetNextObject("Projectile", trans.position, trans.rotation, out newObj))
            {
                AudioManager.Instance.PlaySFX("turret_missile_shoot");
                Projectile projectile = newObj.GetComponent<Projectile>();
                if (projectile)
                {
                    projectile.Fire(trans.up);
                }
                Attack att = newObj.GetComponent<Attack>();
                att.damage = damage;
            }
        }
        
    }

}
