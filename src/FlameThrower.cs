/*
 * Spawns Flame objects from the FireTrans child at a steady rate while firing is on. FireStart
 * reads the flame level from PlayerInfo to set damage, fixes the rate at six per second through
 * SetFirePerSec, and restarts FireCoroutine; FireStop halts it. The coroutine adds up frame time
 * in a local counter and calls Fire whenever a full fireCoolTime has built up. Fire copies the
 * current damage into each Flame it launches along FireTrans's up direction.
 */
using UnityEngine;
using System.Collections;


public class FlameThrower : PlanetObject {
    private Transform myFireTrans;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    public AudioSource audioSource;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.FLAMETHROWER;
    }

    void OnEnable()
    {
        // Derives the interval from the serialized rate, e.g. 2 per second gives 0.5 seconds;
        // FireStart overwrites it before any shot.
        fireCoolTime = 1f / firePerSec;
    }
    #endregion

    #region upgrade
    public override void Upgrade()
    {
        damage += 10f;
        firePerSec += 1;
        SetFirePerSec(firePerSec);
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
        int level = PlayerInfo.Instance.myData.flame_Level - 1;
        // Level 1 gives 40 damage and each further level adds 10, e.g. level 3 gives 60.
        damage = 40f + level * 10;
        firePerSec = 6f;
        SetFirePerSec(firePerSec);

        // Stopping by name first keeps a repeated FireStart from running two coroutines at once.
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");

        if (audioSource != null)
        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            audioSource.Play();
        }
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
                // Subtracting instead of zeroing keeps the leftover time, so the average rate
                // holds across uneven frames, though at most one flame is fired per frame.
                totalTime -= fireCoolTime;

                Fire();
            }

            yield return null;
        }
    }

    private void Fire()
    {
        GameObject newObj = null;
        if (ObjectPoolManager.TryGetNextObject("Flame", myFireTrans.position,Quaternion.identity, out newObj))
        {
            Flame mainFlame = newObj.GetComponent<Flame>();
            // Scale is set on every launch rather than relying on whatever scale the returned
            // object already has.
            newObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            if (mainFlame != null)
            {
                mainFlame.damage = damage;
                mainFlame.Fire(myFireTrans.up);
            }
        }
    }

    #endregion
}
