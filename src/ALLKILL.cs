/*
 * Plays a one-shot clear-screen effect. On enable it registers itself through
 * GameManager.AddDestroyObj, plays the "turret_allkill" sound and waits for the first Animator
 * layer to finish one play. It then pauses enemy spawning for 2 seconds, shakes the camera and
 * destroys itself 0.9 seconds later. While it is alive, any non-boss collider that touches its
 * trigger has its Enemy collider disabled and its movement stopped, and that enemy's EnemyHealth
 * is scheduled to run DieInvoke and GiveCoinScore after delayTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ALLKILL : MonoBehaviour
{
    private Animator anim;

    public float delayTime = 0.8f;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AnimSync());

        GameManager.Instance.AddDestroyObj(this.gameObject);

        // Reset on every enable, so a delayTime changed on an earlier use does not carry over to
        // the next one.
        delayTime = 0.8f;

        AudioManager.Instance.PlaySFX("turret_allkill");
    }

    IEnumerator AnimSync()
    {
        // Skips one frame before reading state info, so the first read comes after the Animator
        // has run for this enable.
        yield return null;

        do
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime counts plays of the current state: 0.5 is halfway and 1 is one full
            // play.
            if (info.normalizedTime >= 1)
            {
                break;
            }
            else
            {
                yield return null;
            }


        } while (true);

        EnemySpawnManager.Instance.EnemySpawnPause(2.0f);
        GameManager.Instance.ShakeCamera();
        yield return new WaitForSeconds(0.9f);
        // Undoes the AddDestroyObj made in OnEnable before the object is destroyed.
        GameManager.Instance.RemoveDestroyObj(gameObject);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Colliders tagged EnemyBoss are ignored entirely.
        if (col.CompareTag("EnemyBoss"))
        {

        }
        else 
        {
            var enemy = col.GetComponentInParent<Enemy>();
            if (enemy == null)
            {
                enemy = col.GetComponentInChildren<Enemy>();
            }
            if (enemy)
            {
                enemy.collider2D.enabled = false;
                enemy.StopMove();
            }

            var enemyHealth = col.GetComponentInParent<EnemyHealth>();
            if (enemyHealth == null)
            {
                enemyHealth = col.GetComponentInChildren<EnemyHealth>();
            }
            
            if (enemyHealth != null)
            {
                    // Death and the coin award are deferred by delayTime (0.8 s by default)
                    // through string-based Invoke, so these names must match methods on
                    // EnemyHealth.
                    enemyHealth.Invoke("DieInvoke", delayTime);

                    enemyHealth.Invoke("GiveCoinScore", delayTime);
            }

        }
    }
}
