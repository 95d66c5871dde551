/*
 * Lays Mine objects on a fixed 2.3 second cycle, holding each on the barrel while it grows in
 * before calling its Fire. FireStart deactivates the last mine held in projectileTrans, sets
 * damage and both scales, restarts FireCoroutine and forgets the mine; FireStop deactivates it and
 * stops all coroutines. Fire takes a mine, copies damage and scales into it, tweens its scale from
 * zero to 1 over 0.3 seconds, pins it to FireTrans for 0.7 seconds and then fires it along its own
 * up.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MineTurret : PlanetObject
{
    private Transform myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 0.2f;


    public Transform projectileTrans;
    public Transform projectileTransParent;


    float targetScale = 1.5f;
    float exploScale = 1.5f;


    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.MINE;
    }

    void OnEnable()
    {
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
        if (projectileTrans != null)
        {
            // Removes the most recent mine from the previous run before a new run starts.
            projectileTrans.gameObject.SetActive(false);
        }

        int level = PlayerInfo.Instance.myData.mine_Level - 1;

        // Level 1 gives 120 damage and each level adds 80, e.g. level 3 gives 280.
        damage = 120 + level * 80;
        targetScale = 1.5f;
        // This replaces the 1.5 field default, so every mine laid after FireStart gets 3.5 as
        // exploScale.
        exploScale = 3.5f;
        fireCoolTime = 2.3f;

        // Ending all coroutines also ends any Fire still holding a mine on the barrel.
        StopAllCoroutines();
        StartCoroutine("FireCoroutine");

        projectileTrans = null;
    }

    public override void FireStop()
    {

        if (projectileTrans != null)
        {
            projectileTrans.gameObject.SetActive(false);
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

                StartCoroutine(Fire());
            }

            yield return null;
        }
    }

    void OnDisable()
    {
        // Unlike FireStop, this reparents instead of deactivating, and only when
        // projectileTransParent is set.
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

        if (ObjectPoolManager.TryGetNextObject("Mine", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            Mine projectile = newObj.GetComponent<Mine>();
            projectileTrans = newObj.transform;
            projectileTrans.localScale = Vector3.zero;
            projectileTrans.DOScale(1f, 0.3f).SetEase(Ease.OutCubic);
            // Values are copied at spawn, so a later FireStart affects only mines laid after it.
            projectile.damage = damage;
            projectile.targetScale = targetScale;
            projectile.exploScale = exploScale;

            while (true)
            {
                totalTime += Time.deltaTime;

                // Keeps the mine on the barrel and aimed with the turret for the 0.7 second hold.
                projectileTrans.position = myFireTrans.position;
                projectileTrans.rotation = myFireTrans.rotation;


                if (totalTime >= duration)
                {
                    break;
                }

                yield return null;
            }

            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            // The mine's own up matches FireTrans's up from the last copy.
            projectile.Fire(projectile.transform.up);

        }
    }
    #endregion
}
