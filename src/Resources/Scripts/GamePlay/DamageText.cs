/*
 * Displays a damage number and turns its object off once the current state on the first Animator
 * layer has played through once; polling restarts on each enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    Animator anim;
    Text myText;

    void Awake()
    {
        anim = GetComponent<Animator>();
        myText = GetComponentInChildren<Text>();
    }

    public void SetText(float damage)
    {
        // The cast truncates toward zero, so 12.9 shows "12".
        myText.text = ((int)damage).ToString();
    }

    void OnEnable()
    {
        StartCoroutine(UpdateCorou());
    }

    IEnumerator UpdateCorou()
    {
        // Waits one frame, then checks the state every 0.12 seconds.
        yield return null;
        WaitForSeconds wait = new WaitForSeconds(0.12f);
        while (true)
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);

            if (info.normalizedTime >= 1.0f)
            {
                // Deactivating stops this coroutine; the next OnEnable starts a new one.
                gameObject.SetActive(false);
            }

            yield return wait;
        }
    }

}
