/*
 * Plays a one-time boss intro animation, choosing the NoADS or ADS state from the player's
 * ad-removal flag. When the clip finishes, it hands off to the UI and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniqueBossFirstPlay : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        StartCoroutine(AnimAutoInActive());

        if (PlayerInfo.Instance.myData.isRemoveAds == true)
        {
            anim.Play("NoADS");
        }else
        {
            anim.Play("ADS");
        }
        AudioManager.Instance.PlaySFX("boss_spawn");
    }

    IEnumerator AnimAutoInActive()
    {
        // Skipping a frame lets the Play call take effect before the state info is read.
        // Deactivating the object below also ends this loop.
        yield return null;
        while(true)
        {
            var info = anim.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime >= 1.0f)
            {
                UIManager.Instance.FirstPlayAfterStart();
                gameObject.SetActive(false);
            }
            yield return null;
        }
    }

    public void PlaySound()
    {
        AudioManager.Instance.PlaySFX("boss_laugh");
    }

    public void EyeOpenSound()
    {
        AudioManager.Instance.PlaySFX("boss_eye_open");
    }
}
