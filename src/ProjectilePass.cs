/*
 * Projectile whose empty contact override keeps it flying through everything it touches.
 */
using UnityEngine;

public class ProjectilePass : Projectile
{
    public override void OnTriggerEnter2D(Collider2D col)
    {
    }
}
