/*
 * Homing projectile. The first trigger contact stores that collider's transform as target and
 * turns off findTargetColliderObj; later contacts use the base hit handling. After Fire, each
 * frame bends fireDir toward the target and points the projectile's up axis along it, and Move
 * then travels along that direction.
 */
using UnityEngine;

public class ProjectileGuide : Projectile
{
    private Transform target;
    public GameObject findTargetColliderObj;

    void Update()
    {
        if (!isFire)
            return;

        if (target != null)
        {
            // A target sitting exactly at the world origin is skipped.
            if (target.position != Vector3.zero)
            {
                var toTarget = target.position - transform.position;

                if (toTarget != Vector3.zero)
                {
                    // Lerping between two unit vectors gives a shorter vector, so speed along
                    // fireDir dips while turning. At 60 fps each frame moves about 6.7% of the way
                    // toward the target direction.
                    fireDir = Vector3.Lerp(fireDir, toTarget.normalized, Time.deltaTime * 4);
                    transform.up = fireDir;
                }
            }
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        findTargetColliderObj.SetActive(true);
        // Cleared on reuse so the first contact picks a new target.
        target = null;
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        if (target == null)
        {
            target = col.transform;
            findTargetColliderObj.SetActive(false);
        }
        else
        {
            base.OnTriggerEnter2D(col);
        }
    }
}
