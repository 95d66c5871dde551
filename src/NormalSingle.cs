/*
 * Fires a single Projectile from FireTrans on a timer set by the normal-single level. FireStart
 * sets damage and rate and restarts FireCoroutine; FireStop stops it. The coroutine keeps leftover
 * time between shots. Fire launches along FireTrans's up and passes the current damage through the
 * projectile's Attack component.
 */
using UnityEngine;
using System.Collections;


public class NormalSingle : PlanetObject {
    private Transform myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.NORMAL_SINGLE;
    }

    void OnEnable()
    {
        // Derives the interval from the serialized rate, e.g. 2 per second gives 0.5 seconds.
        fireCoolTime = 1f / firePerSec;
    }
    #endregion

    #region upgrade
    public override void Upgrade()
    {
        // Adds 10 damage and one shot per second; FireStart recomputes both from the level.
        damage += 10f;
        firePerSec += 1;
        SetFirePerSec(firePerSec);
    }
    #endregion

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    #region fire
    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.normalSingle_Level - 1;
        // Level 1 gives 10 damage and each level adds 1.
        damage = 10 + level * 1;
        // The rate starts at 2 per second, adds 0.05 per level and reaches the cap of 5 at level
        // 61.
        firePerSec = Mathf.Min(2f + level * 0.05f, 5f);
        SetFirePerSec(firePerSec);

        // Stopping first keeps a repeated FireStart from running two timers.
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
    }


    private IEnumerator FireCoroutine()
    {
        float totalTime = 0f;

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= fireCoolTime)
            {
                // Leftover time is kept, so uneven frames do not lower the average rate.
                totalTime -= fireCoolTime;

                Fire();
            }

            yield return null;
        }
    }

    private void Fire()
    {
        GameObject newObj = null;
        if (ObjectPoolManager.TryGetNextObject("Projectile", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            
            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            Projectile mainProjectile = newObj.GetComponent<Projectile>();
            if (mainProjectile != null)
            {
                mainProjectile.Fire(myFireTrans.up);
            }

            Attack attack = newObj.GetComponent<Attack>();
            // Damage is written after Fire is called, on the same frame.
            attack.damage = damage;
        }
    }

    #endregion
}
