/*
 * Fires one ProjectileSmall from every transform in myFireTrans at once, on a timer set by the
 * normal-multiple level. FireStart sets damage and rate and restarts FireCoroutine; FireStop stops
 * it. The coroutine keeps leftover time between shots. Fire gives each projectile the turret's
 * current damage through its Attack component and plays a sound per barrel.
 */
using UnityEngine;
using System.Collections;

public class NormalMultiple : PlanetObject {

   
    public  Transform[] myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    #region init
    public override void Awake()
    {
        base.Awake();

      

        myTurretType = ETURRET.NORMAL_MULTIPLE;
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
        // Adds 10 damage and one shot per second, e.g. 2 becomes 3 per second, a 0.333 second
        // interval; FireStart recomputes both from the level.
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
        int level = PlayerInfo.Instance.myData.normalMultiple_Level - 1;
        damage = 3 + level * 1;
        // The rate starts at 2 per second, grows 0.03 per level and reaches the cap of 4 at level
        // 68.
        firePerSec = Mathf.Min(2f + level * 0.03f, 4f);
        SetFirePerSec(firePerSec);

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
                totalTime -= fireCoolTime;

                Fire();
            }

            yield return null;
        }
    }

    private void Fire()
    {
        GameObject newObj = null;

        // Each barrel is tried on its own; a failed TryGetNextObject skips only that barrel.
        foreach (var trans in myFireTrans)
        {
            if (ObjectPoolManager.TryGetNextObject("ProjectileSmall", trans.position, trans.rotation, out newObj))
            {

                AudioManager.Instance.PlaySFX("turret_missile_shoot");
                Projectile mainProjectile = newObj.GetComponent<Projectile>();
                if (mainProjectile != null)
                {
                    mainProjectile.Fire(trans.up);
                }

                Attack attack = newObj.GetComponent<Attack>();
                attack.damage = damage;
            }
        }
    }

    #endregion
}
