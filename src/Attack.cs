/*
 * Carries a damage amount that spawning code sets after instantiating a prefab.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public float damage = 10.0f;

    public Attack(float damage)
    {
        this.damage = damage;
    }
}
