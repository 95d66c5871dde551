/*
 * Drives an in-app purchase panel: on each enable, Refresh reads the player's saved data from
 * PlayerInfo and updates labels and Upgrade/Get objects, and the public button handlers forward
 * purchase requests to UIManager. Refresh picks the sections it touches by the inspector flags
 * isUpgrade, isLevel2Package, isLevel2_5Package and isLevel3Package. The flags are checked
 * independently, so one component can fill several sections. For each package turret, ownership
 * decides which of its two GameObjects is shown, and an owned turret shows its current level and
 * that level plus five. A section's serialized references are only read when its flag is set, so
 * the others may stay unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppBuyHelper : MonoBehaviour
{
    /// <summary>
    /// Turret sent to UIManager by GetTurret and UpgradeTurret, and whose level Refresh shows when
    /// isUpgrade is set.
    /// </summary>
    public ETURRET myTurretType;
    /// <summary>
    /// When set, Refresh writes this turret's level to levelText; levelText is not touched
    /// otherwise.
    /// </summary>
    public bool isUpgrade;
    /// <summary>
    /// Selects the nine-turret section under the Level2 Package header.
    /// </summary>
    public bool isLevel2Package;
    /// <summary>
    /// Selects the three-turret section under the Level2_5 Package header.
    /// </summary>
    public bool isLevel2_5Package;
    /// <summary>
    /// Selects the three-turret section under the Level3 Package header.
    /// </summary>
    public bool isLevel3Package;

    [SerializeField]
    private Text levelText;

    /// <summary>
    /// Each turret below has four references: a current-level label, a next-level label, an Upgrade
    /// object shown when owned and a Get object shown when not. In order, the Level2 turrets read
    /// the myData entries prefixed guideSingle, guideMultiple, iceSlow, drill, flyTrap, airExplo,
    /// airDot, crowdControl and gravity.
    /// </summary>
    [Header("Level2 Package")]
    [SerializeField]
    private Text missileLevelText;
    [SerializeField]
    private Text missileNextText;
    [SerializeField]
    private GameObject missileUpgrade;
    [SerializeField]
    private GameObject missileGet;

    [SerializeField]
    private Text multiMissileLevelText;
    [SerializeField]
    private Text multiMissileNextText;
    [SerializeField]
    private GameObject multiMissileUpgrade;
    [SerializeField]
    private GameObject multiMissileGet;

    [SerializeField]
    private Text freezerLevelText;
    [SerializeField]
    private Text freezerNextText;
    [SerializeField]
    private GameObject freezerUpgrade;
    [SerializeField]
    private GameObject freezerGet;

    [SerializeField]
    private Text drillLevelText;
    [SerializeField]
    private Text drillNextText;
    [SerializeField]
    private GameObject drillUpgrade;
    [SerializeField]
    private GameObject drillGet;

    [SerializeField]
    private Text venusLevelText;
    [SerializeField]
    private Text venusNextText;
    [SerializeField]
    private GameObject venusUpgrade;
    [SerializeField]
    private GameObject venusGet;

    [SerializeField]
    private Text explosionLevelText;
    [SerializeField]
    private Text explosionNextText;
    [SerializeField]
    private GameObject explosionUpgrade;
    [SerializeField]
    private GameObject explosionGet;

    [SerializeField]
    private Text damagingLevelText;
    [SerializeField]
    private Text damagingNextText;
    [SerializeField]
    private GameObject damagingUpgrade;
    [SerializeField]
    private GameObject damagingGet;

    [SerializeField]
    private Text EMPLevelText;
    [SerializeField]
    private Text EMPNextText;
    [SerializeField]
    private GameObject EMPUpgrade;
    [SerializeField]
    private GameObject EMPGet;

    [SerializeField]
    private Text gravityLevelText;
    [SerializeField]
    private Text gravityNextText;
    [SerializeField]
    private GameObject gravityUpgrade;
    [SerializeField]
    private GameObject gravityGet;

    /// <summary>
    /// These three turrets read the myData entries prefixed pass, smite and airbomb, in that order.
    /// </summary>
    [Header("Level3 Package")]
    [SerializeField]
    private Text ghostwaveLevelText;
    [SerializeField]
    private Text ghostwaveNextText;
    [SerializeField]
    private GameObject ghostwaveUpgrade;
    [SerializeField]
    private GameObject ghostwaveGet;

    [SerializeField]
    private Text energyLaserLevelText;
    [SerializeField]
    private Text energyLaserNextText;
    [SerializeField]
    private GameObject energyLaserUpgrade;
    [SerializeField]
    private GameObject energyLaserGet;

    [SerializeField]
    private Text shockwaveLevelText;
    [SerializeField]
    private Text shockwaveNextText;
    [SerializeField]
    private GameObject shockwaveUpgrade;
    [SerializeField]
    private GameObject shockwaveGet;

    /// <summary>
    /// These three turrets read the myData entries prefixed mine, flame and rotateLaser, in that
    /// order.
    /// </summary>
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

    /// <summary>
    /// Refreshing on every enable makes a reopened panel show current ownership and levels; Refresh
    /// is public so it can also be called while the panel stays visible.
    /// </summary>
    private void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Reads PlayerInfo.Instance on every call and caches nothing, so repeated calls are harmless.
    /// The flag blocks run in the order upgrade, Level2, Level3, Level2_5.
    /// </summary>
    public void Refresh()
    {
        if (isUpgrade)
        {
            // Unlike the package sections, this level comes from PlayerInfo by turret type rather
            // than from a named myData field.
            int level = PlayerInfo.Instance.GetMyTurretLevel(myTurretType);
            levelText.text = "Lv. " + level;
        }

        if (isLevel2Package)
        {
            // The initial 1 is never displayed: each owned branch reassigns level from myData
            // before writing text, and each unowned branch writes no text at all.
            int level = 1;

            // Owned: show Upgrade, hide Get and write both level labels. Both SetActive calls are
            // made each time, so a panel reused after a purchase switches to the right object.
            if (PlayerInfo.Instance.myData.guideSingle_IsHave)
            {
                missileUpgrade.SetActive(true);
                missileGet.SetActive(false);
                level = PlayerInfo.Instance.myData.guideSingle_Level;
                missileLevelText.text = "Lv. " + level;
                // The next-level label is the current level plus five; for example, level 10 shows
                // Lv. 10 and Lv. 15. Every package turret uses the same step.
                level = level + 5;
                missileNextText.text = "Lv. " + level;
            }
            else
            {
                // Not owned: only the Get object is shown, and the level labels keep whatever text
                // they had before.
                missileUpgrade.SetActive(false);
                missileGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.guideMultiple_IsHave)
            {
                multiMissileUpgrade.SetActive(true);
                multiMissileGet.SetActive(false);
                // level is shared by all turrets in the block but reassigned from myData before
                // each use, so one turret's value never carries over to the next.
                level = PlayerInfo.Instance.myData.guideMultiple_Level;
                multiMissileLevelText.text = "Lv. " + level;
                level = level + 5;
                multiMissileNextText.text = "Lv. " + level;
            }
            else
            {
                multiMissileUpgrade.SetActive(false);
                multiMissileGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.iceSlow_IsHave)
            {
                freezerUpgrade.SetActive(true);
                freezerGet.SetActive(false);
                level = PlayerInfo.Instance.myData.iceSlow_Level;
                freezerLevelText.text = "Lv. " + level;
                level = level + 5;
                freezerNextText.text = "Lv. " + level;
            }
            else
            {
                freezerUpgrade.SetActive(false);
                freezerGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.drill_IsHave)
            {
                drillUpgrade.SetActive(true);
                drillGet.SetActive(false);
                level = PlayerInfo.Instance.myData.drill_Level;
                drillLevelText.text = "Lv. " + level;
                level = level + 5;
                drillNextText.text = "Lv. " + level;
            }
            else
            {
                drillUpgrade.SetActive(false);
                drillGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.flyTrap_IsHave)
            {
                venusUpgrade.SetActive(true);
                venusGet.SetActive(false);
                level = PlayerInfo.Instance.myData.flyTrap_Level;
                venusLevelText.text = "Lv. " + level;
                level = level + 5;
                venusNextText.text = "Lv. " + level;
            }
            else
            {
                venusUpgrade.SetActive(false);
                venusGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airExplo_IsHave)
            {
                explosionUpgrade.SetActive(true);
                explosionGet.SetActive(false);
                level = PlayerInfo.Instance.myData.airExplo_Level;
                explosionLevelText.text = "Lv. " + level;
                level = level + 5;
                explosionNextText.text = "Lv. " + level;
            }
            else
            {
                explosionUpgrade.SetActive(false);
                explosionGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airDot_IsHave)
            {
                damagingUpgrade.SetActive(true);
                damagingGet.SetActive(false);
                level = PlayerInfo.Instance.myData.airDot_Level;
                damagingLevelText.text = "Lv. " + level;
                level = level + 5;
                damagingNextText.text = "Lv. " + level;
            }
            else
            {
                damagingUpgrade.SetActive(false);
                damagingGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.crowdControl_IsHave)
            {
                EMPUpgrade.SetActive(true);
                EMPGet.SetActive(false);
                level = PlayerInfo.Instance.myData.crowdControl_Level;
                EMPLevelText.text = "Lv. " + level;
                level = level + 5;
                EMPNextText.text = "Lv. " + level;
            }
            else
            {
                EMPUpgrade.SetActive(false);
                EMPGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.gravity_IsHave)
            {
                gravityUpgrade.SetActive(true);
                gravityGet.SetActive(false);
                level = PlayerInfo.Instance.myData.gravity_Level;
                gravityLevelText.text = "Lv. " + level;
                level = level + 5;
                gravityNextText.text = "Lv. " + level;
            }
            else
            {
                gravityUpgrade.SetActive(false);
                gravityGet.SetActive(true);
            }
        }

        // Same owned/not-owned pattern as the Level2 block, with its own local level.
        if (isLevel3Package)
        {
            int level = 1;

            if (PlayerInfo.Instance.myData.pass_IsHave)
            {
                ghostwaveUpgrade.SetActive(true);
                ghostwaveGet.SetActive(false);
                level = PlayerInfo.Instance.myData.pass_Level;
                ghostwaveLevelText.text = "Lv. " + level;
                level = level + 5;
                ghostwaveNextText.text = "Lv. " + level;
            }
            else
            {
                ghostwaveUpgrade.SetActive(false);
                ghostwaveGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.smite_IsHave)
            {
                energyLaserUpgrade.SetActive(true);
                energyLaserGet.SetActive(false);
                level = PlayerInfo.Instance.myData.smite_Level;
                energyLaserLevelText.text = "Lv. " + level;
                level = level + 5;
                energyLaserNextText.text = "Lv. " + level;
            }
            else
            {
                energyLaserUpgrade.SetActive(false);
                energyLaserGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airbomb_IsHave)
            {
                shockwaveUpgrade.SetActive(true);
                shockwaveGet.SetActive(false);
                level = PlayerInfo.Instance.myData.airbomb_Level;
                shockwaveLevelText.text = "Lv. " + level;
                level = level + 5;
                shockwaveNextText.text = "Lv. " + level;
            }
            else
            {
                shockwaveUpgrade.SetActive(false);
                shockwaveGet.SetActive(true);
            }
        }

        // Runs after the Level3 block despite its name; the order has no effect because each block
        // writes only its own references.
        if (isLevel2_5Package)
        {
            int level = 1;

            if (PlayerInfo.Instance.myData.mine_IsHave)
            {
                mineUpgrade.SetActive(true);
                mineGet.SetActive(false);
                level = PlayerInfo.Instance.myData.mine_Level;
                mineLevelText.text = "Lv. " + level;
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
    }

    /// <summary>
    /// Each button handler forwards to UIManager, which carries out the purchase. None of them
    /// calls Refresh, so the labels change only on the next enable or an explicit Refresh call.
    /// </summary>
    public void GetTurret()
    {
        UIManager.Instance.InAppBuyTurret(myTurretType);
    }

    public void UpgradeTurret()
    {
        UIManager.Instance.InAppUpgradeTurret(myTurretType);
    }

    /// <summary>
    /// Package purchases take no turret type; myTurretType is used only by GetTurret, UpgradeTurret
    /// and the isUpgrade label.
    /// </summary>
    public void BuyPackageLevel2()
    {
        UIManager.Instance.InAppBuyPackageLevel2();
    }

    public void BuyPackageLevel3()
    {
        UIManager.Instance.InAppBuyPackageLevel3();
    }

    public void BuyPackageLevel2_5()
    {
        UIManager.Instance.InAppBuyPackageLevel2_5();
    }
}
