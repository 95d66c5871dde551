/*
 * Launches one ProjectileGuide at a time after holding it on the barrel while it grows in.
 * FireStart returns any held projectile to projectileTransParent, sets damage by level, fixes the
 * interval at 1 second and restarts FireCoroutine, which starts a Fire coroutine each interval.
 * Fire takes a projectile, scales it up from zero over 0.3 seconds, pins it to FireTrans for 0.7
 * seconds and then fires it along its own up. FireStart, FireStop and OnDisable each reparent and
 * clear projectileTrans when both it and projectileTransParent are set.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuideSingle : PlanetObject {
    private Transform myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 0.2f;


    public Transform projectileTrans;
    public Transform projectileTransParent;

    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.GUIDED_SINGLE;
    }

    void OnEnable()
    {
        // Uses the serialized 0.2 per second, a 5 second interval, until FireStart replaces it
        // with 1 second.
        fireCoolTime = 1f / firePerSec;
    }
    #endregion

    #region upgrade
    public override void Upgrade()
    {
     
        SetFirePerSec(firePerSec);
        damage += 10f;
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
        // Both references are needed; if either is missing, nothing is reparented and both stay as
        // they are.
        if (projectileTrans != null && projectileTransParent != null)
        {
            projectileTrans.SetParent(projectileTransParent);
            projectileTrans = null;
            projectileTransParent = null;
        }

        int level = PlayerInfo.Instance.myData.guideSingle_Level - 1;
        // Level 1 gives 20 damage and each level adds 10.
        damage = 20 + level * 10;
        fireCoolTime = 1f;
        // StopAllCoroutines also ends any Fire coroutine still holding a projectile on the barrel,
        // so that projectile is never fired.
        StopAllCoroutines();
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        if (projectileTrans != null && projectileTransParent != null)
        {
            projectileTrans.SetParent(projectileTransParent);
            projectileTrans = null;
            projectileTransParent = null;
        }

        StopAllCoroutines();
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

                // Fire runs as its own coroutine; with a 1 second interval and a 0.7 second hold,
                // one hold ends before the next starts.
                StartCoroutine(Fire());
            }

            yield return null;
        }
    }

    void OnDisable()
    {
        if (projectileTrans != null && projectileTransParent != null)
        {
            projectileTrans.SetParent(projectileTransParent);
            projectileTrans = null;
            projectileTransParent = null;
        }
    }

    private IEnumerator Fire()
    {
        GameObject newObj = null;
        float totalTime = 0f;
        float duration = 0.7f;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        if (ObjectPoolManager.TryGetNextObject("ProjectileGuide", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            ProjectileGuide mainProjectile = newObj.GetComponent<ProjectileGuide>();
            projectileTrans = newObj.transform;
            // Starting at scale zero and tweening to 1 over 0.3 seconds makes the projectile grow
            // in while it sits on the barrel.
            projectileTrans.localScale = Vector3.zero;
            projectileTrans.DOScale(1f, 0.3f).SetEase(Ease.OutCubic);
            Attack attack = newObj.GetComponent<Attack>();
            attack.damage = damage;


            while (true)
            {
                totalTime += Time.deltaTime;

                // Position and rotation are copied every frame, so the projectile follows the
                // turret's aim during the 0.7 second hold.
                projectileTrans.position = myFireTrans.position;
                projectileTrans.rotation = myFireTrans.rotation;


                if (totalTime >= duration)
                {
                    break;
                }

                yield return null;
            }

            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            // Its own up matches FireTrans's up from the last copy, so it leaves along the current
            // aim.
            mainProjectile.Fire(mainProjectile.transform.up);

        }
    }
    #endregion
}
