/*
 * Deactivates its GameObject once the first-layer Animator state finishes one play. Because the
 * object is only deactivated, it can be re-enabled, and each enable restarts the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimOverInActive : MonoBehaviour
{
    private Animator anim;
    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AnimSync());
    }

    IEnumerator AnimSync()
    {
        yield return null;

        do
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 1)
            {
                break;
            }
            else
            {
                yield return null;
            }

        } while (true);

        gameObject.SetActive(false);
    }

}
