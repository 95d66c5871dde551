/*
 * Projectile that ignores contacts. Instead, duration seconds after Fire, it spawns dotDmgObjSrc
 * at its current position, passes durationTime to the spawned AirDotObj's ReserveDestroy, and
 * deactivates itself one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ProjectileAirDot : Projectile
{
    public GameObject dotDmgObjSrc;
    public float durationTime = 3.0f;

    public void Fire(Vector3 dir, float duration)
    {
        // Uses the same single-fire guard as the base Fire, and also schedules the payload.
        if (isFire)
            return;

        isFire = true;
        fireDir = dir.normalized;

        if (gameObject.activeSelf)
        {
            StartCoroutine("Move");
        }

        Invoke("ActiveDotDamage", duration);
    }

    private void ActiveDotDamage()
    {
        if (dotDmgObjSrc)
        {
            var obj = GameObject.Instantiate(dotDmgObjSrc, transform.position, Quaternion.identity);

            if (obj != null)
            {
                obj.transform.localScale = Vector3.one;
            }

            AirDotObj dotDamage = obj.GetComponent<AirDotObj>();
            if (dotDamage)
            {
                // Without this call the spawned AirDotObj has nothing scheduling its end.
                dotDamage.ReserveDestroy(durationTime);
            }
        }

        // Deactivation is deferred one frame through Disappear; the active check is there because
        // a coroutine cannot start on an inactive object.
        if (gameObject.activeSelf)
        {
            StartCoroutine(Disappear());
        }
    }

    private IEnumerator Disappear()
    {
        yield return null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning early keeps the base class from deactivating the projectile on contact, so it
    /// flies until the timer fires.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D col)
    {
        return;
    }
}
