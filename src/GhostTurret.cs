/*
 * Fires a ProjectilePass on a repeating charge-and-shoot cycle while active. FireStart sets damage
 * from the pass level, resets the effects to the charge state and restarts CoolTimeCorou; FireStop
 * returns to the charge state and stops it. Each cycle waits coolTime, swaps to the shoot effect,
 * waits 0.3 seconds, launches a projectile along FireTrans's up with the current damage, holds the
 * shoot effect for laserDuration, then resets.
 */
using UnityEngine;
using System.Collections;

public class GhostTurret : PlanetObject {
    public Transform myFireTrans;
    public GameObject chargeParticle;
    public GameObject shootParticle;
    float totalTime = 0f;
    float coolTime = 1f;
    float laserDuration = 0.8f;

    public override void Awake()
    {
        base.Awake();

        chargeParticle.SetActive(true);
        shootParticle.SetActive(false);
        myTurretType = ETURRET.PASS;
    }



    public override void FireStart()
    {
        int level = PlayerInfo.Instance.myData.pass_Level - 1;
        // Level 1 gives 70 damage and each level adds 70, e.g. level 4 gives 280.
        damage = 70 + level * 70;
        chargeParticle.SetActive(true);
        shootParticle.SetActive(false);
        // Resetting totalTime makes every start wait a full coolTime before the first shot.
        totalTime = 0f;
        StopCoroutine("CoolTimeCorou");
        StartCoroutine("CoolTimeCorou");
    }

    public override void FireStop()
    {
        chargeParticle.SetActive(true);
        shootParticle.SetActive(false);
        StopCoroutine("CoolTimeCorou");
    }

    IEnumerator CoolTimeCorou()
    {
        
        while(true)
        {
            totalTime += Time.deltaTime;

            if(totalTime >= coolTime)
            {
               
                chargeParticle.SetActive(false);
                shootParticle.SetActive(true);
                yield return new WaitForSeconds(0.3f);

                GameObject newObj = null;

                if (ObjectPoolManager.TryGetNextObject("ProjectilePass", myFireTrans.position, myFireTrans.rotation, out newObj))
                {
                    ProjectilePass projectile = newObj.GetComponent<ProjectilePass>();

                    if (projectile != null)
                    {
                        projectile.Fire(myFireTrans.up);
                    }

                    Attack attack = newObj.GetComponent<Attack>();
                    // Damage goes through the projectile's Attack component.
                    attack.damage = damage;

                    AudioManager.Instance.PlaySFX("turret_shoot_ghost");
                }

                yield return new WaitForSeconds(laserDuration);

                shootParticle.SetActive(false);
                chargeParticle.SetActive(true);
                // The counter restarts only after both waits, so one cycle takes about 1 + 0.3 +
                // 0.8 = 2.1 seconds.
                totalTime = 0f;
            }

            yield return null;
        }
    }
}
