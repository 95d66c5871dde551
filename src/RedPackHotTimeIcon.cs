/*
 * Shows a countdown to endDateTime as HH:MM:SS on a label, updated every tenth of a second by a
 * coroutine started on each enable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RedPackHotTimeIcon : MonoBehaviour
{
    [SerializeField]
    private Text endTime;
    [SerializeField]
    private Transform iconTrans;
    [SerializeField]
    private Transform iconOutTrans;

    private DateTime endDateTime;

    private StringBuilder sb = new StringBuilder();

    private void OnEnable()
    {
        StartCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// Waits 0.1 s before the first update. Deactivating the GameObject stops the coroutine, so
    /// each enable starts one fresh loop.
    /// </summary>
    IEnumerator UpdateCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        yield return wait;

        while (true)
        {
            TimeSpan time = endDateTime.Subtract(DateTime.Now);

            if (time.TotalSeconds > 0)
            {
                sb.Length = 0;
                // Only the Hours component is used, so 1 day 2 hours left displays as 02:00:00.
                sb.Append(time.Hours.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Minutes.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Seconds.ToString("D2"));
                endTime.text = sb.ToString();
            }
            else
            {
                // Once no time is left the label reads 00:00:00 and the loop ends until the next
                // enable.
                endTime.text = "00:00:00";
                break;
            }

            yield return wait;
        }
    }
}
