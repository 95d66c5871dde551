/*
 * Short-lived blast that pushes nearby non-boss enemies away from its centre. It registers with
 * GameManager on enable, and once its animation has played through it unregisters and destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirBombObj : MonoBehaviour
{
    private Animator anim;
    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        GameManager.Instance.AddDestroyObj(gameObject);

        StartCoroutine(AutoDisappear());
    }

    IEnumerator AutoDisappear()
    {
        bool isFirst = true;

        do
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 0.8f && isFirst)
            {
                isFirst = false;
            }
            if (info.normalizedTime >= 1)
            {
                // After the full play it waits for the next physics step, then unregisters and
                // destroys the object.
                yield return new WaitForFixedUpdate();
                GameManager.Instance.RemoveDestroyObj(gameObject);
                Destroy(gameObject);
            }

            yield return null;

        } while (true);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("EnemyBoss"))
        {

        }
        else
        {
            var enemy = col.GetComponentInParent<Enemy>();
            if (enemy)
            {
                var dir = col.transform.position - this.transform.position;
                // The push weakens with distance as 11 minus distance: an enemy 3 units away gets
                // 8, one 11 units away gets 0, and one farther away gets a negative value.
                var dis = 11 - dir.magnitude;
                enemy.Shove(dir.normalized, dis, 0.3f);
            }
        }
    }
}
