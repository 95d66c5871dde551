/*
 * Enemy-launched mine. Fire slides it by 2 times dir over 0.5 s, then moves it behind other
 * sprites, grows it and arms its trigger 0.2 s later. Any trigger contact, or a self-destruct
 * timer started 3 s after enabling, plays the explosion sound, spawns mineExplosionObj with this
 * mine's damage and exploScale, and deactivates the mine. The self-destruct blinks faster and
 * faster for 2 s before exploding. OnEnable and OnDisable both cancel any pending SelfExplosion,
 * so a reused mine starts its timer fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyMine : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    private SpriteRenderer spriteRenderer;

    public GameObject mineExplosionObj;
    private Animator anim;
    private Collider2D collider2D;

    private Vector3 moveDir;

    public float targetScale = 1.0f;
    public float exploScale = 1.0f;
    public float damage = 10.0f;

    void Awake()
    {
        collider2D = GetComponentInChildren<Collider2D>();
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        anim = GetComponentInChildren<Animator>();
    }
    void OnEnable()
    {
        // Kills leftover tweens without completing them, so an OnComplete from a previous use
        // cannot start FireCorou on the reused mine.
        transform.DOKill(false);

        // The collider stays off until FireCorou arms it, so the mine cannot explode while it is
        // still sliding.
        collider2D.enabled = false;

        // A high sorting order draws the mine above other sprites while it flies; FireCorou lowers
        // it to -1.
        spriteRenderer.sortingOrder = 20;

        if (IsInvoking("SelfExplosion"))
        {
            CancelInvoke("SelfExplosion");
        }

        // The countdown starts at enable, not at Fire, so an untouched mine explodes about 5 s
        // after enabling (3 s wait plus 2 s blink).
        Invoke("SelfExplosion", 3.0f);
    }

    public void Fire(Vector3 dir)
    {
        transform.DOKill(false);

        transform.DOMove(dir * 2.0f, 0.5f).SetRelative().SetEase(Ease.OutQuad).OnComplete(
            () =>
            {
                TryFireCorou();
            });
    }

    private void SelfExplosion()
    {
        StartCoroutine(SelfExplosionCorou());
    }

    private IEnumerator SelfExplosionCorou()
    {
        float totalTime = 0;
        float duration = 2;

        anim.Play("EnemyMineBlink");

        do
        {
            totalTime += Time.deltaTime;

            var ratio = totalTime / duration;
            // Blink speed ramps linearly from 1 to 11 over the 2 seconds. At 1 s the ratio is 0.5,
            // giving a speed of 6.
            anim.speed = 1 + ratio * 10;

            if (ratio >= 1)
            {
                break;
            }
            else
            {
                yield return null;
            }

        } while (true);

        AudioManager.Instance.PlaySFX("mine_explosion");

        if (mineExplosionObj != null)
        {
            var obj = GameObject.Instantiate(mineExplosionObj, transform.position, Quaternion.identity);
            if (obj != null)
            {
                var attack = obj.GetComponent<Attack>();
                // GetComponent<Attack> is used without a check, so mineExplosionObj must carry an
                // Attack component.
                attack.damage = damage;
                obj.transform.localScale = new Vector3(exploScale, exploScale, exploScale);
            }
        }

        // The mine is deactivated rather than destroyed; OnDisable then clears any pending invoke.
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (IsInvoking("SelfExplosion"))
        {
            CancelInvoke("SelfExplosion");
        }
    }

    private void TryFireCorou()
    {
        // The tween's OnComplete can arrive after the mine was deactivated, and Unity refuses to
        // start a coroutine on an inactive object.
        if (gameObject.activeSelf)
        {
            StartCoroutine(FireCorou());
        }
    }

    private IEnumerator FireCorou()
    {
        spriteRenderer.sortingOrder = -1;

        transform.DOKill(false);
        // Grows to a fixed scale of 3.5 over 0.7 s; the trigger is enabled 0.2 s into that growth.
        transform.DOScale(3.5f, 0.7f).SetEase(Ease.InQuad);

        yield return new WaitForSeconds(0.2f);

        collider2D.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The collider is not checked, so any trigger contact sets the mine off.
        AudioManager.Instance.PlaySFX("mine_explosion");

        if (mineExplosionObj != null)
        {
            var obj = GameObject.Instantiate(mineExplosionObj, transform.position, Quaternion.identity);
            if (obj != null)
            {
                var attack = obj.GetComponent<Attack>();
                attack.damage = damage;
                obj.transform.localScale = new Vector3(exploScale, exploScale, exploScale);
            }
        }

        if(IsInvoking("SelfExplosion"))
        {
            CancelInvoke("SelfExplosion");
        }

        gameObject.SetActive(false);
    }

}
