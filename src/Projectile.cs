/*
 * Base straight-line projectile. Fire normalizes dir and starts Move, which translates the
 * projectile in world space by speedPerSec each frame; later Fire calls are ignored until the next
 * enable. Starting 0.2 s after enable, it checks every 0.2 s whether its screen position is more
 * than 100 pixels outside the main camera's view, and deactivates if so. Any trigger contact
 * spawns destroyExplosionSrc when isHitParticleOn is set, then deactivates the projectile.
 * Subclasses override OnEnable and OnTriggerEnter2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    protected bool isFire = false;
    public GameObject destroyExplosionSrc;
    public float speedPerSec = 4.0f;
    protected Vector3 fireDir = Vector3.zero;

    protected bool isHitParticleOn = true;

    public virtual void OnEnable()
    {
        isFire = false;
        fireDir = Vector3.zero;
        // Stops coroutines left over from earlier use before the off-screen check starts again.
        StopAllCoroutines();
        StartCoroutine(CheckOutSideCamera());
    }

    public void Fire(Vector3 dir)
    {
        if (isFire)
            return;

        isFire = true;
        fireDir = dir.normalized;

        if (gameObject.activeSelf)
        {
            // Move is started by name; the subclass Fire overloads start it the same way.
            StartCoroutine("Move");
        }
    }

    private IEnumerator Move()
    {
        while (true)
        {
            transform.Translate(fireDir * speedPerSec * Time.deltaTime, Space.World);
            yield return null;
        }
    }

    private IEnumerator CheckOutSideCamera()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        yield return wait;

        // Camera.main is read once after the first wait and reused for every later check.
        Camera mainCamera = Camera.main;

        while (true)
        {
            Vector3 screenPos = mainCamera.WorldToScreenPoint(transform.position);

            // For example, on a 1920-pixel-wide view the projectile deactivates once x drops below
            // -100 or goes above 2020.
            if (screenPos.x < -100 || screenPos.y < -100 || screenPos.x > mainCamera.pixelWidth + 100 || screenPos.y > mainCamera.pixelHeight + 100)
            {
                Disable();
                yield break;
            }

            yield return wait;
        }
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (isHitParticleOn && destroyExplosionSrc)
        {
            Instantiate(destroyExplosionSrc, transform.position, Quaternion.identity);
        }

        gameObject.SetActive(false);
    }

}
