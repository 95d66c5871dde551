/*
 * Charges, then fires a laser in a fixed loop, damaging each enemy once per shot. The loop
 * coroutine waits coolTime and swaps the charge particle for the charge-complete one. After 0.6 s
 * it plays the sound and shows the laser and shoot particle for 0.6 s. It then returns to charging
 * and clears the hit set. FireStart and FireStop put the particles back into the charging state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Smite : PlanetObject
{
    public GameObject laserObj;
    public GameObject chargeParticle;
    public GameObject chargeCompleteParticle;
    public GameObject shootParticle;
    public GameObject laserEndObj;
                      
    HashSet<Enemy> enemySet = new HashSet<Enemy>();
    float coolTime = 1.5f;
    float laserDuration = 0.7f;
    float totalTime;

    public override void Awake()
    {
        base.Awake();
        chargeParticle.SetActive(true);
        shootParticle.SetActive(false);
        laserObj.SetActive(false);
        chargeCompleteParticle.SetActive(false);
        if (laserEndObj)
            laserEndObj.SetActive(false);
        myTurretType = ETURRET.SMITE;
    }

    public override void FireStart()
    {
        int myLevel = PlayerInfo.Instance.myData.smite_Level - 1;
        // Damage grows by 100 per level, so level 3 gives 100 + 100*2 = 300.
        damage = 100 + 100 * myLevel;
        enemySet.Clear();
        chargeParticle.SetActive(true);
        chargeCompleteParticle.SetActive(false);
        shootParticle.SetActive(false);
        laserObj.SetActive(false);
        if (laserEndObj)
            laserEndObj.SetActive(false);
        totalTime = 0;
        StopCoroutine("CoolTimeCorou");
        StartCoroutine("CoolTimeCorou");
    }

    public override void FireStop()
    {
        laserObj.SetActive(false);
        // The shoot particle stays on after each shot. It is turned off only here, in FireStart or
        // in Awake.
        if (shootParticle.activeSelf)
        {
            shootParticle.SetActive(false);
        }
        chargeParticle.SetActive(true);
        chargeCompleteParticle.SetActive(false);
        if (laserEndObj)
            laserEndObj.SetActive(false);
        StopCoroutine("CoolTimeCorou");
    }

    public override void Upgrade()
    {
    }

    IEnumerator CoolTimeCorou()
    {
        while (true)
        {
            totalTime += Time.deltaTime;
            // With coolTime 1.5, a shot cycle is about 1.5 s of charging, 0.6 s charged and 0.6 s
            // firing. The two waits are not counted in totalTime.
            if (totalTime >= coolTime)
            {
                chargeParticle.SetActive(false);
                chargeCompleteParticle.SetActive(true);
                yield return new WaitForSeconds(0.6f);
                AudioManager.Instance.PlaySFX("turret_laser_shoot");
                laserObj.SetActive(true);
                chargeCompleteParticle.SetActive(false);
                shootParticle.SetActive(true);
                yield return new WaitForSeconds(0.6f);
                laserObj.SetActive(false);
                chargeParticle.SetActive(true);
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
        // Hits are tracked per Enemy, so an enemy that enters the trigger again during the same
        // shot takes no more damage. The lookup tries the collider's parents first, then its
        // children.
        if (enemy != null && !enemySet.Contains(enemy))
        {
            enemySet.Add(enemy);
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
