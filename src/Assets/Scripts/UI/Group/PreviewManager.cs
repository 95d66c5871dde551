/*
 * Runs a turret preview panel: OnTurret picks the PlanetObject in turretList whose type matches,
 * starts it firing, and animates weaponTrans with a DOTween rotation. When that rotation ends,
 * OverDirection hides the previously shown turret and resets the transforms. Touch input is
 * blocked through UIManager from the start of the tween until OverDirection or OffTurret releases
 * it. On each selection, TurretInfo writes the turret's level and one stat computed from that
 * level. EnemyMoveType sets how previewEnemy moves. nowOpenTurret and prevOpenTurret carry the
 * selection between these calls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PreviewManager : MonoBehaviour
{
    /// <summary>
    /// On the first OnTurret call the loop visits every turret, calling CustomizeModeOff on each
    /// and hiding each non-matching one; after that, the loop stops at the match.
    /// </summary>
    bool isFirst = true;

    private PlanetObject nowOpenTurret;
    private PlanetObject prevOpenTurret;
    public List<PlanetObject> turretList;
    public Transform weaponTrans;
    public Enemy previewEnemy;
    public ETURRET selectedTurretType;

    public Text previewInfoBeforeText;
    public Text previewInfoText;
    public Text levelText;

    private void OnEnable()
    {
    }

    public void OnTurret(ETURRET turretType)
    {
        if (this.gameObject.activeSelf == false)
            this.gameObject.SetActive(true);
        if (previewEnemy.gameObject.activeSelf == false)
            previewEnemy.gameObject.SetActive(true);

        foreach (var turret in turretList)
        {
            if (isFirst)
                turret.CustomizeModeOff();

            if (turretType == turret.myTurretType)
            {
                // Re-selecting the shown turret skips the swap animation: it restarts firing,
                // resets enemy movement, refreshes the text and returns.
                if (nowOpenTurret == turret)
                {
                    EnemyMoveType(turretType);
                    nowOpenTurret.FireStop();
                    nowOpenTurret.FireStart();

                    TurretInfo(nowOpenTurret);
                    return;
                }

                // Remembered so that OverDirection can hide it once the rotation finishes.
                prevOpenTurret = nowOpenTurret;
                nowOpenTurret = turret;
                selectedTurretType = turret.myTurretType;

                if (nowOpenTurret != null)
                {
                    AudioManager.Instance.PlaySFX("ui_preview_on");
                    // The new turret starts offset and turned half a circle, while weaponTrans
                    // turns to -180 over 0.3 seconds; OverDirection then sets both back to zero
                    // rotation and the turret to the origin.
                    nowOpenTurret.transform.localPosition = new Vector3(0, -1.12f, 0);
                    nowOpenTurret.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    nowOpenTurret.gameObject.SetActive(true);
                    nowOpenTurret.FireStart();
                }

                // Blocks touches for the length of the tween; OverDirection or OffTurret releases
                // the block.
                UIManager.Instance.TouchBlockOn();

                // Kills any rotation still running from an earlier quick selection; a killed tween
                // does not call its OnComplete, so only this selection's OverDirection runs.
                weaponTrans.DOKill();
                weaponTrans.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, -180), 0.3f).OnComplete(() =>
                {
                    OverDirection();
                });

                if (!isFirst)
                    break;
            }
            else if (isFirst)
                turret.gameObject.SetActive(false);
        }

        EnemyMoveType(turretType);
        TurretInfo(nowOpenTurret);

        if (!isFirst && nowOpenTurret != null)
        {
            nowOpenTurret.gameObject.SetActive(true);
            nowOpenTurret.FireStart();
        }

        if (isFirst)
            isFirst = false;
    }

    private void TurretInfo(PlanetObject turrObj)
    {
        // A shown turret's level is reduced by one so that level 1 yields each formula's base
        // value. For example, a level 5 NORMAL_SINGLE gives lv 4, so the text is 14.
        int lv = 1;

        if (turrObj != null)
        {
            lv = PlayerInfo.Instance.GetMyTurretLevel(turrObj.myTurretType);
            levelText.text = "Lv. " + lv;
            lv -= 1;
        }

        StringBuilder sb = new StringBuilder();

        // before text
        switch(turrObj.myTurretType)
        {
            case ETURRET.ALLKILL:
            case ETURRET.AIRBOMB:
            case ETURRET.ICEROAD:
            case ETURRET.CROWDCONTROL:
                previewInfoBeforeText.text = "COOLTIME";
                previewInfoBeforeText.color = myColor.GetColor(0, 85, 255, 255);
                break;
            case ETURRET.FLYTRAP:
                previewInfoBeforeText.text = "SPEED";
                previewInfoBeforeText.color = myColor.GetColor(72, 220, 105, 255);
                break;
            case ETURRET.AIRDOT:
            case ETURRET.GRAVITY:
                previewInfoBeforeText.text = "DURATION";
                previewInfoBeforeText.color = myColor.GetColor(72, 220, 105, 255);
                break;
            default:
                previewInfoBeforeText.text = "ATK";
                previewInfoBeforeText.color = myColor.GetColor(255, 243, 0, 255);
                break;
        }

        // Each case grows linearly with lv; Mathf.Max puts a floor under falling cooldowns and
        // Mathf.Min caps rising values. A type with no case leaves sb empty, so the text becomes
        // blank.
        float value = 0;
        switch (turrObj.myTurretType)
        {
            case ETURRET.AIRBOMB:
                // At level 16, lv is 15, so 15 - 7.5 gives 7.5, which is raised to the floor of
                // 8.0.
                value = Mathf.Max(15 - lv * 0.5f, 8);
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.AIRDOT:
                value = Mathf.Min(3 + lv * 0.2f, 6);
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.AIREXPLOSION:
                value = 10 + lv * 10;
                // Appending the int cast shows a whole number, dropping any fraction.
                sb.Append((int)value);
                break;
            case ETURRET.ALLKILL:
                value = 30;
                sb.Append((int)value);
                break;
            case ETURRET.CROWDCONTROL:
                // Three decimals show the 0.125 steps. Level 3 gives 6 - 0.25 = 5.750. The 2.5
                // floor is reached at lv 28.
                value = Mathf.Max(6 - lv * 0.125f, 2.5f);
                sb.Append(value.ToString("F3"));
                break;
            case ETURRET.DRILL:
                value = 10 + lv * 10;
                sb.Append((int)value);
                break;
            case ETURRET.FLYTRAP:
                value = Mathf.Min(1 + lv * 0.125f, 3);
                sb.Append(value.ToString("F3"));
                break;
            case ETURRET.GRAVITY:
                value = Mathf.Min(4 + lv * 0.25f, 10);
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.GUIDED_MULTIPLE:
                // The float division gives half steps, so lv 3 shows 3.5.
                value = 2 + lv * 1f / 2f;
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.GUIDED_SINGLE:
                value = 20 + lv * 10;
                sb.Append((int)value);
                break;
            case ETURRET.ICEROAD:
                value = Mathf.Max(3 - lv * 0.1f, 1.2f);
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.LASER:
                value = 10 + lv * 2;
                sb.Append((int)value);
                break;
            case ETURRET.NORMAL_MULTIPLE:
                value = 3 + lv;
                sb.Append((int)value);
                break;
            case ETURRET.NORMAL_SINGLE:
                value = 10 + lv;
                sb.Append((int)value);
                break;
            case ETURRET.PASS:
                value = 70 + lv * 70;
                sb.Append((int)value);
                break;
            case ETURRET.PERCENT:
                value = 5 + lv;
                sb.Append((int)value);
                break;
            case ETURRET.SHOVE:
                value = 10 + lv * 5;
                sb.Append((int)value);
                break;
            case ETURRET.SMITE:
                value = 100 + lv * 100;
                sb.Append((int)value);
                break;
            case ETURRET.SPLASH:
                value = 10 + lv * 2;
                sb.Append((int)value);
                break;
            case ETURRET.Y:
                // Level 3 gives lv 2, so 5 + 2.6 shows 7.6.
                value = 5 + lv * 1.3f;
                sb.Append(value.ToString("F1"));
                break;
            case ETURRET.FLAMETHROWER:
                value = 40 + lv * 10;
                sb.Append((int)value);
                break;
            case ETURRET.MINE:
                value = 120 + lv * 80;
                sb.Append((int)value);
                break;
            case ETURRET.ROTATELASER:
                value = 80 + lv * 75;
                sb.Append((int)value);
                break;

        }

        previewInfoText.text = sb.ToString();
    }

    private void EnemyMoveType(ETURRET turretType)
    {
        // Most turret types get a horizontal moving target, DRILL and SHOVE get a vertical one,
        // and all other types get a still enemy.
        switch(turretType)
        {
            case ETURRET.GUIDED_SINGLE:
            case ETURRET.CROWDCONTROL:
            case ETURRET.LASER:
            case ETURRET.GUIDED_MULTIPLE:
            case ETURRET.ICEROAD:
            case ETURRET.GRAVITY:
            case ETURRET.Y:
            case ETURRET.AIRDOT:
            case ETURRET.FLYTRAP:
            case ETURRET.MINE:
            case ETURRET.FLAMETHROWER:
            case ETURRET.ROTATELASER:
                previewEnemy.StartPreviewMove();
                break;
            case ETURRET.DRILL:
            case ETURRET.SHOVE:
                previewEnemy.StartPreviewMoveVertical();
                break;
            default:
                previewEnemy.StopPreviewMove();
                break;
        }
    }

    /// <summary>
    /// Runs as the tween's OnComplete callback.
    /// </summary>
    private void OverDirection()
    {
        if (prevOpenTurret != null)
        {
            prevOpenTurret.gameObject.SetActive(false);
        }

        // Unity's bool conversion treats a destroyed object as false as well as a null reference.
        if (nowOpenTurret)
        {
            nowOpenTurret.transform.localPosition = Vector3.zero;
            nowOpenTurret.transform.localRotation = Quaternion.identity;
            weaponTrans.localRotation = Quaternion.identity;
        }

        UIManager.Instance.TouchBlockOff();
    }

    /// <summary>
    /// Expects a turret to be open, since nowOpenTurret is used without a null check. It restarts
    /// firing and rereads the level so the preview matches the new upgrade.
    /// </summary>
    public void RefreshAfterUpgrade()
    {
        if (!nowOpenTurret.gameObject.activeSelf)
            nowOpenTurret.gameObject.SetActive(true);

        nowOpenTurret.FireStop();
        nowOpenTurret.FireStart();
        TurretInfo(nowOpenTurret);
    }

    public void OffTurret()
    {
        if (nowOpenTurret != null)
        {
            nowOpenTurret.gameObject.SetActive(false);
        }

        // With the selection cleared, the next OnTurret for the same type takes the full show path
        // instead of the early return.
        nowOpenTurret = null;

        UIManager.Instance.TouchBlockOff();
    }
}
