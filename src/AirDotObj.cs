/*
 * Damage-over-time area. An enemy entering the trigger takes damage at once and gets its own
 * timer. While it stays inside, the timer gathers fixed-step time and deals another hit every
 * 1/damageCountPerSec seconds. Lifetime is set by ReserveDestroy: after the given seconds
 * DestroyMe stops the loop sound, plays the "End" animation and destroys the object when that
 * finishes. The loop sound starts on enable only if the player's sound setting is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirDotObj : MonoBehaviour
{
    private float intervalTime;

    public float damageCountPerSec = 10;

    AudioSource audioS;
    private Animator anim;
    public float damage = 15;
    /// <summary>
    /// Maps each enemy to the seconds gathered since its last tick. Entries are added on enter and
    /// nothing here removes them.
    /// </summary>
    private Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();
    private float durationTime = 5.0f;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        audioS = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        GameManager.Instance.AddDestroyObj(gameObject);
        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            audioS.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }

        if (enemyHealth != null)
        {
            enemyHealth.HurtDamage(damage, true);

            // Assigned by indexer rather than Add, so an enemy entering again resets its timer to
            // 0 instead of throwing on a duplicate key.
            enemyHealthSet[enemyHealth] = 0;
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // For example, the default of 10 per second gives a 0.1 s interval.
        intervalTime = 1.0f / damageCountPerSec;

        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }

        // Only enemies that went through OnTriggerEnter2D are ticked.
        if (enemyHealth != null && enemyHealthSet.ContainsKey(enemyHealth))
        {
            enemyHealthSet[enemyHealth] += Time.fixedDeltaTime;

            if (enemyHealthSet[enemyHealth] >= intervalTime)
            {
                // Subtracting keeps any remainder. With 0.02 s steps and a 0.1 s interval, a hit
                // lands on every fifth stay call.
                enemyHealthSet[enemyHealth] -= intervalTime;
                enemyHealth.HurtDamage(damage, true);
            }
        }
    }

    /// <summary>
    /// Nothing in this class schedules DestroyMe on its own, so the area stays until this is
    /// called. The passed value replaces the 5-second default.
    /// </summary>
    public void ReserveDestroy(float durationTime)
    {
        this.durationTime = durationTime;

        Invoke("DestroyMe", this.durationTime);
    }


    void DestroyMe()
    {
        audioS.Stop();
        StartCoroutine(AnimSync());
    }
    IEnumerator AnimSync()
    {
        anim.Play("End");
        // Waits one frame after Play so the state info read below belongs to the "End" state.
        yield return null;

        do
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 1)
            {
                GameManager.Instance.RemoveDestroyObj(gameObject);
                Destroy(gameObject);
            }

            yield return null;

        } while (true);
    }
}
