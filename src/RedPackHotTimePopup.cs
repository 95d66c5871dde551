/*
 * Fills a popup for the Level2_5 package and runs the same countdown as the icon. OnEnable first
 * sets the mine, flame thrower and pod laser Upgrade/Get objects and level labels from PlayerInfo.
 * It then starts a coroutine that writes the time left until endDateTime as HH:MM:SS every 0.1 s.
 * Turret state is read once per enable, while the countdown keeps updating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RedPackHotTimePopup : MonoBehaviour
{
    [SerializeField]
    private Text endTime;

    [Header("Level2_5 Package")]
    [SerializeField]
    private Text mineLevelText;
    [SerializeField]
    private Text mineNextText;
    [SerializeField]
    private GameObject mineUpgrade;
    [SerializeField]
    private GameObject mineGet;

    [SerializeField]
    private Text flameThrowerLevelText;
    [SerializeField]
    private Text flameThrowerNextText;
    [SerializeField]
    private GameObject flameThrowerUpgrade;
    [SerializeField]
    private GameObject flameThrowerGet;

    [SerializeField]
    private Text podLaserLevelText;
    [SerializeField]
    private Text podLaserNextText;
    [SerializeField]
    private GameObject podLaserUpgrade;
    [SerializeField]
    private GameObject podLaserGet;

    private DateTime endDateTime;

    private StringBuilder sb = new StringBuilder();

    private void OnEnable()
    {
        // Turret labels are set once here, before the countdown starts, and are refreshed again
        // only on the next enable.
        TextRefresh();

        StartCoroutine(UpdateCoroutine());
    }

    private void TextRefresh()
    {
        // The initial 1 is overwritten before any display. A turret that is not owned only swaps
        // Upgrade for Get and keeps its previous label text.
        int level = 1;

        if (PlayerInfo.Instance.myData.mine_IsHave)
        {
            mineUpgrade.SetActive(true);
            mineGet.SetActive(false);
            level = PlayerInfo.Instance.myData.mine_Level;
            mineLevelText.text = "Lv. " + level;
            // The next-level label is the current level plus five; for example, level 7 shows Lv.
            // 7 and Lv. 12.
            level = level + 5;
            mineNextText.text = "Lv. " + level;
        }
        else
        {
            mineUpgrade.SetActive(false);
            mineGet.SetActive(true);
        }

        if (PlayerInfo.Instance.myData.flame_IsHave)
        {
            flameThrowerUpgrade.SetActive(true);
            flameThrowerGet.SetActive(false);
            level = PlayerInfo.Instance.myData.flame_Level;
            flameThrowerLevelText.text = "Lv. " + level;
            level = level + 5;
            flameThrowerNextText.text = "Lv. " + level;
        }
        else
        {
            flameThrowerUpgrade.SetActive(false);
            flameThrowerGet.SetActive(true);
        }

        if (PlayerInfo.Instance.myData.rotateLaser_IsHave)
        {
            podLaserUpgrade.SetActive(true);
            podLaserGet.SetActive(false);
            level = PlayerInfo.Instance.myData.rotateLaser_Level;
            podLaserLevelText.text = "Lv. " + level;
            level = level + 5;
            podLaserNextText.text = "Lv. " + level;
        }
        else
        {
            podLaserUpgrade.SetActive(false);
            podLaserGet.SetActive(true);
        }
    }

    IEnumerator UpdateCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        // The first update comes 0.1 s after enable, and the same WaitForSeconds is reused for
        // every tick.
        yield return wait;

        while (true)
        {
            // DateTime.Now is local time, so endDateTime must also be local for the difference to
            // be correct.
            TimeSpan time = endDateTime.Subtract(DateTime.Now);

            if (time.TotalSeconds > 0)
            {
                sb.Length = 0;
                // Only the Hours component is used, so 1 day 3 hours 5 minutes left displays as
                // 03:05:00.
                sb.Append(time.Hours.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Minutes.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Seconds.ToString("D2"));
                endTime.text = sb.ToString();
            }
            else
            {
                // Zero or negative time left shows 00:00:00 and ends the loop; re-enabling the
                // popup starts it again.
                endTime.text = "00:00:00";
                break;
            }

            yield return wait;
        }
    }
}
