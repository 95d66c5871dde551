/*
 * Fires ProjectilePass shots from FireTrans on a timer driven by the pass level, the same level
 * GhostTurret reads. FireStart sets damage and rate and restarts FireCoroutine; FireStop stops it.
 * Fire launches along FireTrans's up, sets damage through the projectile's Attack component and
 * plays a sound.
 */
using UnityEngine;
using System.Collections;


public class PassTurret : PlanetObject {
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

        myTurretType = ETURRET.PASS;
    }

    void OnEnable()
    {
        // Derives the interval from the serialized rate, e.g. 2 per second gives 0.5 seconds.
        fireCoolTime = 1f / firePerSec;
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
        
        int level = PlayerInfo.Instance.myData.pass_Level - 1;
        // Level 1 gives 10 damage and each level adds 2.
        damage = 10 + level * 2;
        // The rate starts at 1 per second and adds 0.05 per level, e.g. level 11 gives 1.5 per
        // second, a 0.667 second interval.
        firePerSec = Mathf.Min(1f + level * 0.05f);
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
        if (ObjectPoolManager.TryGetNextObject("ProjectilePass", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            ProjectilePass mainProjectile = newObj.GetComponent<ProjectilePass>();
            if (mainProjectile != null)
            {
                mainProjectile.Fire(myFireTrans.up);
            }

            Attack attack = newObj.GetComponent<Attack>();
            attack.damage = damage;
            // The sound plays only when TryGetNextObject succeeds.
            AudioManager.Instance.PlaySFX("turret_shoot_ghost");
        }
    }
    #endregion
}
