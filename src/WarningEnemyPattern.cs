/*
 * Shows a warning animation from a child Animator and deactivates its object once layer 0 reaches
 * normalized time 1.95.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarningEnemyPattern : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AutoInActive());
    }

    IEnumerator AutoInActive()
    {
        yield return null;
        while (true)
        {
            var info = anim.GetCurrentAnimatorStateInfo(0);
            // Normalized time counts loops, so 1.95 waits for nearly two full plays of a looping
            // state.
            if (info.normalizedTime >= 1.95f)
            {
                break;
            }
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
