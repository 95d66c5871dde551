/*
 * Flame patch. On enable it resets its colour and damage rate, picks one of two fire animations
 * and forgets tracked enemies. Fire moves it by 1.2 times dir over 0.6 s, pops its scale to 1 and
 * schedules Disable after 1.5 s; Disable fades it to transparent in 0.3 s and then deactivates it.
 * Enemies touching it take damage at once and are tracked with a timer. FixedUpdate hits each
 * tracked, still-active enemy every intervalTime seconds and drops inactive ones, and exiting the
 * trigger also stops tracking. intervalTime is computed in Fire from damageCountPerSec.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Flame : MonoBehaviour
{
    private float intervalTime;

    public float damageCountPerSec = 3.0f;

    [HideInInspector]
    public Transform transform;

    private SpriteRenderer spriteRenderer;
    private Animator anim;
    private Collider2D collider2D;

    private Dictionary<EnemyHealth, float> enemyHealthSet = new Dictionary<EnemyHealth, float>();

    public float damage = 10;
    private List<EnemyHealth> enemyHealthRemoveList = new List<EnemyHealth>();


    void Awake()
    {
        collider2D = GetComponentInChildren<Collider2D>();

        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        transform.DOKill(false);

        spriteRenderer.color = Color.white;

        // Reset on each enable, so the interval set in Fire is 1/3 s, about 0.333 s.
        damageCountPerSec = 3.0f;

        if (Random.value <= 0.5f)
        {
            anim.Play("fire01");
        }
        else
        {
            anim.Play("fire02");
        }

        // Drops enemies tracked during a previous use of this pooled object.
        enemyHealthSet.Clear();
    }

    public void Fire(Vector3 dir)
    {
        // Kills the previous tweens without completing them before the new move and scale start.
        transform.DOKill(false);

        transform.DOMove(dir * 1.2f, 0.6f).SetRelative().SetEase(Ease.OutQuad);
        transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutBack);

        //+ 특정 시간동안만 살아있다가 소멸
        intervalTime = 1.0f / damageCountPerSec;

        if (IsInvoking("Disable"))
        {
            CancelInvoke("Disable");
        }

        // Cancelling first means a repeated Fire restarts the 1.5 s lifetime instead of stacking a
        // second Disable.
        Invoke("Disable", 1.5f);
    }

    private void TryFireCorou()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(FireCorou());
        }
    }

    private void Disable()
    {
        spriteRenderer.DOColor(new Color(1, 1, 1, 0), 0.3f).OnComplete(
            () =>
            {
                // Deactivation waits for the fade to finish, so the trigger keeps dealing damage
                // during those 0.3 s.
                gameObject.SetActive(false);
            });
    }

    void OnDisable()
    {
        if (IsInvoking("Disable"))
        {
            CancelInvoke("Disable");
        }
    }

    private IEnumerator FireCorou()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);

        do
        {
            Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);

            dir.Normalize();

            transform.DOKill(false);

            transform.DOMove(dir * 0.1f, 0.5f).SetRelative();

            yield return wait;

        } while (true);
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

            // An enemy with several colliders takes the entry hit once per collider but shares one
            // timer; the first of its colliders to exit removes it.
            if (!enemyHealthSet.ContainsKey(enemyHealth))
            {
                enemyHealthSet.Add(enemyHealth, 0);
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        var enemyHealth = col.GetComponentInChildren<EnemyHealth>();
        if (enemyHealth == null)
        {
            enemyHealth = col.GetComponentInParent<EnemyHealth>();
        }

        if (enemyHealth != null)
        {
            if (enemyHealthSet.ContainsKey(enemyHealth))
            {
                enemyHealthSet.Remove(enemyHealth);
            }
        }
    }

    void FixedUpdate()
    {
        enemyHealthRemoveList.Clear();

        // The keys are copied because the loop writes timers back into enemyHealthSet, and
        // changing a Dictionary while enumerating its Keys throws.
        var keyList = new List<EnemyHealth>(enemyHealthSet.Keys);

        foreach (var enemyHealth in keyList)
        {
            // An enemy deactivated while inside may not send OnTriggerExit2D, so inactive ones are
            // collected here and removed after the loop.
            if (enemyHealth.gameObject.activeSelf)
            {
                var timer = enemyHealthSet[enemyHealth];
                timer += Time.fixedDeltaTime;

                if (timer >= intervalTime)
                {
                    // The remainder is kept. With 0.02 s steps and a 1/3 s interval, the first
                    // tick comes on the 17th step (0.34 s), leaving about 0.0067 s.
                    timer -= intervalTime;

                    enemyHealth.HurtDamage(damage, true);
                }

                enemyHealthSet[enemyHealth] = timer;
            }
            else
            {
                enemyHealthRemoveList.Add(enemyHealth);
            }
        }

        foreach (var enemy in enemyHealthRemoveList)
        {
            if (enemyHealthSet.ContainsKey(enemy))
            {
                enemyHealthSet.Remove(enemy);
            }
        }
    }
}
