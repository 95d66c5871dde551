/*
 * Fires a volley of ProjectileGuideMulti shots, one from each transform in myFireTrans, 0.1
 * seconds apart. FireStart derives damage and rate from the guided-multiple level and restarts
 * FireCoroutine. When the shared totalTime reaches fireCoolTime, FireCoroutine starts the Fire
 * coroutine and waits until Fire sets totalTime back to 0 after the volley. Volleys therefore
 * never overlap, and the cooldown counts from the end of each volley.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GuideMultiple : PlanetObject
{

   
    [SerializeField]
    private Transform[] myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    float totalTime = 0f;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    #region init
    public override void Awake()
    {
        base.Awake();

        myTurretType = ETURRET.GUIDED_MULTIPLE;
    }

    void OnEnable()
    {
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
        int level = PlayerInfo.Instance.myData.guideMultiple_Level - 1;
        // Level 1 gives 2 damage and each level adds 0.5.
        damage = 2f + level * (1f / 2f);
        // The rate starts at 0.6 volleys per second (about 1.67 seconds apart), adds 0.1 per level
        // and caps at 2 at level 15.
        SetFirePerSec(Mathf.Min(0.6f + level * 0.1f, 2f));
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
    }

    public override void FireStop()
    {
        StopCoroutine("FireCoroutine");
        // Stopping Fire by name also cuts a volley short partway.
        StopCoroutine("Fire");
    }


    private IEnumerator FireCoroutine()
    {
        totalTime = 0f;

        while (true)
        {
            totalTime += Time.deltaTime;

            if(totalTime >= fireCoolTime)
            {
                totalTime -= fireCoolTime;

                StartCoroutine("Fire");

                // Only an exact 0 releases this wait, and Fire writes that after its last barrel.
                yield return new WaitUntil(() => totalTime == 0f);
            }
            
            yield return null;
        }
    }

    private IEnumerator Fire()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        GameObject newObj = null;

        for (int t = 0; t < myFireTrans.Length; t++)
        {
            if (ObjectPoolManager.TryGetNextObject("ProjectileGuideMulti", myFireTrans[t].position, myFireTrans[t].rotation, out newObj))
            {
                AudioManager.Instance.PlaySFX("turret_missile_shoot");
                ProjectileGuide mainProjectile = newObj.GetComponent<ProjectileGuide>();
                
                if (mainProjectile != null)
                {
                    mainProjectile.Fire(myFireTrans[t].up);
                    
                }


                Attack attack = newObj.GetComponent<Attack>();
                // Damage goes through the Attack component, set after Fire has been called on the
                // projectile.
                attack.damage = damage;
            }

            // The wait follows every barrel, including the last and any that failed, so a volley
            // over n barrels takes n × 0.1 seconds.
            yield return wait;
        }


        totalTime = 0f;
    }
    #endregion
}
