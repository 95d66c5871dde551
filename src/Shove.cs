/*
 * Periodically thrusts a plate outward, knocking back and damaging each enemy it touches once per
 * thrust. FireStart resets damage, the 1 s cooldown and the tweened plate and bar, then runs a
 * loop coroutine. Each loop extends the plate, enables its trigger collider for pushDuration,
 * retracts it and clears the set of enemies already hit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Shove : PlanetObject
{
    Transform fireTrans;
    public Transform loopBarTrans;
    public Collider2D plateCol;

    HashSet<Enemy> enemySet = new HashSet<Enemy>();
    float coolTime = 2;
    float pushDuration = 0.7f;
    float totalTime;
    float speedRatio = 1;

    public override void Awake()
    {
        base.Awake();
        myTurretType = ETURRET.SHOVE;
        fireTrans = transform.FindChild("FireTrans");
        plateCol.enabled = false;
    }

    void OnEnable()
    {
        fireTrans.localPosition = new Vector3(0, 0.695f);
        loopBarTrans.localScale = Vector3.one;
    }

    public override void FireStart()
    {
        StopCoroutine("CoolTimeCorou");
        int myLevel = PlayerInfo.Instance.myData.shove_Level - 1;
        // Level 1 deals 10 damage and level 5 deals 10 + 5*4 = 30.
        damage = 10 + 5 * myLevel;
        enemySet.Clear();
        coolTime = 1;
        totalTime = 0;

        // Killing the tweens without completing them and snapping the fire point and bar back
        // leaves the plate retracted even when restarted mid-thrust.
        fireTrans.DOKill(false);
        fireTrans.localPosition = new Vector3(0, 0.695f);
        loopBarTrans.DOKill(false);
        loopBarTrans.localScale = Vector3.one;
        StopCoroutine("CoolTimeCorou");
        StartCoroutine("CoolTimeCorou");
    }

    public override void FireStop()
    {
        fireTrans.DOKill(false);
        fireTrans.localPosition = new Vector3(0, 0.695f);
        loopBarTrans.DOKill(false);
        loopBarTrans.localScale = Vector3.one;
        StopCoroutine("CoolTimeCorou");

    }

    IEnumerator CoolTimeCorou()
    {
        while (true)
        {
            // speedRatio stays 1 in this class, so each tween lasts 0.5 s. A full cycle is about 1
            // s of waiting plus the 0.7 s push, and time spent in the push wait is not added to
            // totalTime.
            totalTime += Time.deltaTime * speedRatio;
            if (totalTime >= coolTime)
            {
                fireTrans.DOLocalMoveY(1, 0.5f * (1 / speedRatio)).SetRelative().SetEase(Ease.OutBounce);
                loopBarTrans.DOScaleY(152, 0.5f * (1 / speedRatio)).SetEase(Ease.OutBounce);
                plateCol.enabled = true;
                yield return new WaitForSeconds(pushDuration);
                fireTrans.DOLocalMoveY(-1, 0.5f * (1 / speedRatio)).SetRelative().SetEase(Ease.OutBounce);
                loopBarTrans.DOScaleY(1, 0.5f * (1 / speedRatio)).SetEase(Ease.OutBounce);
                plateCol.enabled = false;

                totalTime = 0;
                enemySet.Clear();
            }
            yield return null;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        Enemy enemy = col.GetComponentInParent<Enemy>();
        if (enemy == null)
            enemy = col.GetComponentInChildren<Enemy>();
        // The set makes any repeat trigger contact from the same enemy during one push do nothing
        // until the set is cleared, including contact from another of the enemy's colliders.
        if (enemy != null && !enemySet.Contains(enemy))
        {
            enemySet.Add(enemy);
            enemy.Shove(1.5f, 0.4f);
            EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();
            if (enemyHealth == null)
                enemyHealth = col.GetComponentInParent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.HurtDamage(damage, true, null);
            }
        }
    }
}
