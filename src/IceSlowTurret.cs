/*
 * Places a new copy of the iceRoadSrc prefab at FireTrans on a timer while firing. FireStart
 * derives the interval from the ice level and restarts FireCoroutine; FireStop stops it. Each shot
 * is a fresh Instantiate of the prefab with a sound played.
 */
using UnityEngine;
using System.Collections;

public class IceSlowTurret : PlanetObject
{
    private Transform myFireTrans;

    [SerializeField]
    private GameObject iceRoadSrc;

    private float fireCoolTime = 0f;
    private bool isFire = false;

    [SerializeField]
    private float firePerSec = 2f; // 초당 2발

    #region init
    public override void Awake()
    {
        base.Awake();

        myFireTrans = this.transform.FindChild("FireTrans");

        myTurretType = ETURRET.ICEROAD;
    }

    void OnEnable()
    {
        // A 5 second interval applies until FireStart replaces it.
        fireCoolTime = 5f;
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
        int level = PlayerInfo.Instance.myData.iceSlow_Level - 1;
        // The interval starts at 3 seconds, drops 0.1 per level and bottoms out at 1.2 at level
        // 19.
        fireCoolTime = Mathf.Max(3f - level * 0.1f, 1.2f);
        StopCoroutine("FireCoroutine");
        StartCoroutine("FireCoroutine");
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
                // Leftover time is kept, so uneven frames do not shift the average interval.
                totalTime -= fireCoolTime;

                Fire();
            }

            yield return null;
        }
    }

    private void Fire()
    {
        GameObject newObj = null;

        // Without an assigned prefab, Fire does nothing.
        if (iceRoadSrc != null)
        {
            newObj = Instantiate(iceRoadSrc, myFireTrans.position, myFireTrans.rotation);
            AudioManager.Instance.PlaySFX("turret_shoot_ice");

            if (newObj != null)
            {
                IceSlow ice = newObj.GetComponent<IceSlow>();
            }
        }
    }

    #endregion
}
