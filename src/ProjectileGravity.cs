/*
 * Projectile that ignores contacts and, duration seconds after Fire, spawns gravityObjSrc at its
 * position. It hands durationTime to the spawned Gravity component's ReserveDestroy, then
 * deactivates itself one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ProjectileGravity : Projectile
{
    public GameObject gravityObjSrc;
    public float durationTime = 3.0f;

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

        // The payload time comes from the duration argument; durationTime sets how long the
        // spawned object lasts.
        Invoke("ActiveGravity", duration);
    }

    private void ActiveGravity()
    {
        if (gravityObjSrc)
        {
            var obj = GameObject.Instantiate(gravityObjSrc, transform.position, Quaternion.identity);

            if(obj != null)
            {
                obj.transform.localScale = Vector3.one;
            }

            // The lookup sits inside the gravityObjSrc check, so it only runs when a prefab is
            // assigned.
            Gravity g = obj.GetComponent<Gravity>();
            if (g)
            {
                g.ReserveDestroy(durationTime);
            }
        }

        if (gameObject.activeSelf)
        {
            // Deferred by one frame through Disappear, and only while active, since a coroutine
            // cannot start on an inactive object.
            StartCoroutine(Disappear());
        }
    }

    private IEnumerator Disappear()
    {
        yield return null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning early keeps the base class from deactivating the projectile on contact.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D col)
    {
        return;
    }
}
