/*
 * Projectile that flies through targets and, duration seconds after Fire, spawns exploObjSrc at
 * its position. The explosion is scaled 2.5 times and given this projectile's damage, then the
 * projectile deactivates one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ProjectileAirExplo : Projectile
{
    public GameObject exploObjSrc;
    public float damage = 10.0f;

    public void Fire(Vector3 dir, float duration)
    {
        if (isFire)
            return;

        isFire = true;
        fireDir = dir.normalized;

        if (gameObject.activeSelf)
        {
            StartCoroutine("Move");
        }

        Invoke("ActiveExplosion", duration);
    }

    private void ActiveExplosion()
    {
        if (exploObjSrc)
        {
            var obj = GameObject.Instantiate(exploObjSrc, transform.position, Quaternion.identity);

            if (obj != null)
            {
                // The explosion is always scaled to 2.5 times unit size, whatever the prefab's own
                // scale.
                obj.transform.localScale = Vector3.one * 2.5f;

                var attack = obj.GetComponent<Attack>();
                // Damage is copied only if the spawned object has an Attack component.
                if(attack)
                {
                    attack.damage = damage;
                }
            }
        }

        if (gameObject.activeSelf)
        {
            // A coroutine cannot start on an inactive object, so deactivation is skipped if the
            // projectile is already off.
            StartCoroutine(Disappear());
        }
    }

    private IEnumerator Disappear()
    {
        yield return null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The empty override stops the base contact handling, so the projectile is not deactivated on
    /// contact.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D col)
    {
        return;
    }
}
