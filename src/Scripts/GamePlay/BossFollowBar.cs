/*
 * Animates a boss progress bar toward a requested fill over 0.8 seconds and slides a marker along
 * it, and can show or hide a bottom bar object.
 */
using UnityEngine;
using System.Collections;

public class BossFollowBar : MonoBehaviour
{

    public RectTransform planetRectTrans;
    public UnityEngine.UI.Image topImage;
    float nowFillAmount;
    float targetFillAmount;
    public GameObject hpBottomObj;

    /// <summary>
    /// Marker x offset at full fill; fill 0.5 puts the marker at 515.
    /// </summary>
    private float widthSize = 1030.0f;

    public void HpBottomOn()
    {
        if (hpBottomObj)
        {
            if (!hpBottomObj.activeSelf)
            {
                hpBottomObj.SetActive(true);
            }
        }
    }

    public void HpBottomOff()
    {
        if (hpBottomObj)
        {
            if (hpBottomObj.activeSelf)
            {
                hpBottomObj.SetActive(false);
            }
        }
    }

    public void SetFillAmount(float fillAmount)
    {
        targetFillAmount = fillAmount;

        // 만약에 m_obj가 활성화되어 있지 않으면 코루틴 함수가 작동되지 않는다.
        if (this.gameObject.activeSelf)
        {
            // Restarting by name cancels an animation in progress, so the new one begins from the
            // current fill; while the object is inactive only the target is stored, and the
            // display waits for a later call.
            StopCoroutine("Sync");
            StartCoroutine("Sync");
        }
    }

    IEnumerator Sync()
    {
        float startAmount = nowFillAmount;
        // The target is copied when the coroutine starts, so later calls affect only the restarted
        // coroutine.
        float targetFillAmount = this.targetFillAmount;

        float totalTime = 0.0f;
        float duration = 0.8f;

        while (true)
        {
            totalTime += Time.deltaTime;

            float ratio = totalTime / duration;
            // Lerp clamps ratio to 1, so the last frame lands exactly on the target.
            nowFillAmount = Mathf.Lerp(startAmount, targetFillAmount, ratio);

            topImage.fillAmount = nowFillAmount;

            float posX = nowFillAmount * widthSize;
            planetRectTrans.anchoredPosition3D = new Vector3(posX, 0.0f, 0.0f);

            if (ratio >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }
}
