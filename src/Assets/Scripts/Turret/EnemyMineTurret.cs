/*
 * Turret that periodically makes a pooled EnemyMine, holds it at FireTrans while it grows, then
 * launches it. FireStart hides any mine still held, sets damage and mine scales from the saved
 * mine level, and restarts FireCoroutine with a 6-second interval. Each interval starts a separate
 * Fire coroutine, which pins the mine to FireTrans for 0.7 s while it scales from zero to 3 over
 * 0.3 s, then plays the shot sound and fires it along its up vector. projectileTrans holds the
 * latest mine, and FireStop and OnDisable act on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyMineTurret : PlanetObject
{

    Transform myFireTrans;

    float fireCoolTime = 0f;

    bool isFire = false;

    [SerializeField]
    float firePerSec = 0.2f;

    float targetScale = 1.5f, exploScale = 1.5f;

    public Transform projectileTrans, projectileTransParent;
    public override void Awake()
    {
        base.Awake();
        myFireTrans = transform.FindChild("FireTrans");
        this.myTurretType = ETURRET.MINE;
    }

    void OnEnable()
    {
        // 1 / 0.2 gives a 5 s interval here; FireStart replaces it with 6 s.
        fireCoolTime = 1f / firePerSec;
    }

    public override void Upgrade()
    {
        // Reapplies the current rate, which only recomputes fireCoolTime.
        SetFirePerSec(firePerSec);
        damage += 10f;
    }

    public void SetFirePerSec(float fireCount)
    {
        firePerSec = fireCount;
        fireCoolTime = 1f / firePerSec;
    }

    public override void FireStart()
    {
        if (projectileTrans != null)
            projectileTrans.gameObject.SetActive(false);

        int level = PlayerInfo.Instance.myData.mine_Level - 1;

        // Saved level 1 gives 20 damage, and each level adds 5.
        damage = 20 + level * 5f;
        targetScale = 1.5f;
        exploScale = 3f;
        fireCoolTime = 6f;
        // This also stops any Fire still holding a mine; that mine was hidden above instead of
        // launched.
        StopAllCoroutines();
        StartCoroutine("FireCoroutine");
        // Cleared after hiding so that FireStop and OnDisable skip the hidden mine.
        projectileTrans = null;
    }

    public override void FireStop()
    {
        if (projectileTrans != null)
            projectileTrans.gameObject.SetActive(false);
        StopAllCoroutines();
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
                // Fire runs as its own coroutine, so holding a mine does not pause the interval
                // timer.
                StartCoroutine(Fire());
            }

            yield return null;
        }
    }

    void OnDisable()
    {
        // Reparents only when both fields are set, then clears both so this happens once.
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
        float totalTime = 0f;
        float duration = 0.7f;

        if (ObjectPoolManager.TryGetNextObject(("EnemyMine"), myFireTrans.position, myFireTrans.rotation, out newObj))
        {
            EnemyMine projectile = newObj.GetComponent<EnemyMine>();

            projectileTrans = newObj.transform;

            // Starts from zero scale so the tween grows the mine into view.
            projectileTrans.localScale = Vector3.zero;

            projectileTrans.DOScale(3f, 0.3f).SetEase(Ease.OutCubic);

            projectile.damage = this.damage;

            projectile.targetScale = targetScale;
            projectile.exploScale = exploScale;

            while (true)
            {
                totalTime += Time.deltaTime;

                // Copied every frame so the mine follows the turret while it charges.
                projectileTrans.position = myFireTrans.position;
                projectileTrans.rotation = myFireTrans.rotation;

                if (totalTime >= duration)
                    break;
                yield return null;
            }
            AudioManager.Instance.PlaySFX("turret_missile_shoot");

            // Uses the mine's own up vector, which matches FireTrans after the last copy.
            projectile.Fire(projectile.transform.up);
        }
    }
}
