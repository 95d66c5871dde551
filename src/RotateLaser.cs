/*
 * Periodically spawns a pooled rotating laser, grows it from zero scale, holds it at the fire
 * point for 0.7 s and then launches it along its up axis. FireStart resets the level-based damage
 * and the 2 s period, then starts a timer coroutine. Each period, that coroutine starts a Fire
 * coroutine that records the latest laser in projectileTrans. FireStop and OnDisable use that
 * reference to hide or reparent the laser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RotateLaser : PlanetObject
{
    Transform myFireTrans;

    float fireCoolTime;
    bool isFire;
    public Transform projectileTrans;
    public Transform projectileTransParent;
    [SerializeField]
    private float firePerSec = 0.2f;
    float targetScale = 1.5f;
    float exploScale = 1.5f;
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        myTurretType = ETURRET.ROTATELASER;
    }
    void OnEnable()
    {
        fireCoolTime = 1 / firePerSec;
    }
    public override void Upgrade()
    {
        SetFirePerSec(firePerSec);
        damage += 10;

    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1 / firePerSec;
    }

    public override void FireStart()
    {
        if (projectileTrans != null)
        {
            projectileTrans.gameObject.SetActive(false);
        }
        int myLevel = PlayerInfo.Instance.myData.rotateLaser_Level - 1;
        // Damage rises by 75 per level above 1, so level 3 gives 80 + 75*2 = 230.
        damage = 80 + 75 * myLevel;
        targetScale = 1.5f;
        exploScale = 3;
        fireCoolTime = 2f;
        // StopAllCoroutines here also ends any Fire coroutine that is still holding a laser at the
        // fire point.
        StopAllCoroutines();
        StartCoroutine("FireCoroutine");
        // Clearing the reference after the start means the next laser Fire spawns becomes the
        // tracked one for this run.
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

    IEnumerator FireCoroutine()
    {
        float totalTime = 0;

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
        // Both references are required. The laser goes back under projectileTransParent and both
        // fields are cleared, so later disables skip this until both are set again.
        if (projectileTrans != null && projectileTransParent != null)
        {
            projectileTrans.SetParent(projectileTransParent);
            projectileTrans = null;
            projectileTransParent = null;
        }
    }

    IEnumerator Fire()
    {
        GameObject newObj = null;
        float totalTime = 0;
        float duration = 0.7f;
        if (ObjectPoolManager.TryGetNextObject("RotateLaser", myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            RotateLaserObj projectile = newObj.GetComponent<RotateLaserObj>();
            projectileTrans = newObj.transform;
            projectileTrans.localScale = Vector3.zero;
            // The DOTween scale-up lasts 0.3 s, while the loop below keeps the laser at the fire
            // point for the full 0.7 s.
            projectileTrans.DOScale(1, 0.3f).SetEase(Ease.OutCubic);
            projectile.damage = damage;

            while (true)
            {
                totalTime += Time.deltaTime;

                projectileTrans.position = myFireTrans.position;
                projectileTrans.rotation = myFireTrans.rotation;

                if (totalTime >= duration)
                {
                    break;
                }
                yield return null;
            }
            AudioManager.Instance.PlaySFX("turret_missile_shoot");
            projectile.Fire(projectile.transform.up);
        }
    }
}
