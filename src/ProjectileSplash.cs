/*
 * On contact, spawns splashObjSrc at its position carrying this projectile's damage, then runs the
 * base hit handling, with the hit particle turned off in Awake.
 */
using UnityEngine;

public class ProjectileSplash : Projectile
{
    public GameObject splashObjSrc;
    public float damage = 10.0f;

    void Awake()
    {
        isHitParticleOn = false;
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        if (splashObjSrc)
        {
            var obj = GameObject.Instantiate(splashObjSrc, transform.position, Quaternion.identity);

            obj.transform.localScale = Vector3.one;

            var attack = obj.GetComponent<Attack>();

            // Unchecked, so splashObjSrc must carry an Attack component.
            attack.damage = damage;
        }

        base.OnTriggerEnter2D(col);
    }
}
