/*
 * Slows enemies while they are inside its trigger: each entering enemy joins a set and gets
 * SlowOn(0.2f), and leaving removes it and calls SlowOff. OnEnable registers the object with
 * GameManager and schedules Disppear after 4 seconds. Disppear releases every enemy still in the
 * set, unregisters the object, fades the sprite to clear over 0.6 s and then destroys it.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class IceSlow : MonoBehaviour {

    public Transform modelTrans;
    private SpriteRenderer spriteRenderer;
    HashSet<Enemy> enemySet = new HashSet<Enemy>();

    void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }

    void OnEnable()
    {
        GameManager.Instance.AddDestroyObj(gameObject);
        Invoke("Disppear", 4f);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponentInParent<Enemy>();

        if (!enemy)
        {
            enemy = col.GetComponentInChildren<Enemy>();
        }

        if (enemy)
        {
            // The set ignores duplicates, but SlowOn below still runs on every entry, including
            // extra colliders of the same enemy.
            if (!enemySet.Contains(enemy))
            {
                enemySet.Add(enemy);
            }
            enemy.SlowOn(0.2f);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        Enemy enemy = col.GetComponentInParent<Enemy>();

        if (!enemy)
        {
            enemy = col.GetComponentInChildren<Enemy>();
        }

        // Only enemies in the set get SlowOff, so an enemy this field never slowed is left alone.
        if (enemy && enemySet.Contains(enemy))
        {
            enemySet.Remove(enemy);
            enemy.SlowOff();
        }
    }

    void Disppear()
    {
        foreach (Enemy enemy in enemySet)
        {
            enemy.SlowOff();
        }

        GameManager.Instance.RemoveDestroyObj(gameObject);
        spriteRenderer.DOColor(Color.clear, 0.6f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
