/*
 * Contact weapon that damages enemies touching its trigger. An entering EnemyHealth is hit once
 * and gets a timer in the dictionary. While it stays, the timer adds up physics steps and deals
 * another hit every 1/damageCountPerSec seconds. FireStart sets damage from the saved drill level
 * and plays the Spin animation, and FireStop returns it to Idle.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Drill : PlanetObject
{
    float totalTime, intervalTime;
    public float damageCountPerSec = 5f;


    Animator anim;



    Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

    public override void Awake()
    {
        base.Awake();
        myTurretType = ETURRET.DRILL;

        anim = GetComponentInChildren<Animator>();
    }

    public override void Upgrade()
    {

        // Each call adds 5 damage and one hit per second; a later FireStart replaces damage from
        // the level but leaves the hit rate as it is.
        damage += 5f;
        damageCountPerSec += 1;
    }

    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.drill_Level - 1;

        // Saved level 3 gives index 2 and 30 damage per hit.
        damage = 10 + level * 10f;

        if (anim)
            anim.Play("Spin");
    }

    public override void FireStop()
    {
        if (anim)
            anim.Play("Idle");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        if (enemyHealth == null)
            enemyHealth = col.GetComponentInParent<EnemyHealth>();

        if (enemyHealth != null)
        {
            enemyHealth.HurtDamage(damage, true);
            // Re-entry restarts the timer, so every entry gives an immediate hit and then a fresh
            // interval.
            enemyHealthSet[enemyHealth] = 0f;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Recomputed on each call so a rate change from Upgrade takes effect at once; 6 hits per
        // second gives about 0.167 s.
        intervalTime = 1f / damageCountPerSec;

        EnemyHealth enemyHealth = col.GetComponentInChildren<EnemyHealth>();

        if (enemyHealth == null)
            enemyHealth = col.GetComponentInParent<EnemyHealth>();

        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {
            // Adds one physics step per callback; the subtraction below keeps the remainder, so
            // the average rate holds.
            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;
            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HurtDamage(damage, true);
            }
        }
    }
}
