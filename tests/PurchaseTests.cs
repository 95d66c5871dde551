/*
 * Covers paid features: store purchases through InAppBuyHelper, ads through ADManager and the
 * IronSource agent, and achievements and leaderboards through SocialPlatformManager and the local
 * social platform. A purchase grants something only when Store.ApproveNextPurchase named its
 * product id beforehand. Helper and Button locate UI components by GameObject name or by turret
 * type.
 */
using System.Linq;
using Billing;
using UnityEngine;
using Xunit;

public class PurchaseTests
{
    static InAppBuyHelper Helper(string name)
    {
        // Passing true includes inactive objects. First throws if no helper has this name.
        return UIManager.Instance.GetComponentsInChildren<InAppBuyHelper>(true).First(h => h.name == name);
    }

    static CustomizeBtnCheck Button(ETURRET turret)
    {
        return UIManager.Instance.GetComponentsInChildren<CustomizeBtnCheck>(true).First(b => b.myTurretType == turret);
    }

    [Fact]
    public void PaidTurretIsOwnedSavedAndDraggable()
    {
        TestGame.StartReturning();
        Store.ApproveNextPurchase("turret_laser");
        Helper("BuyLASER").GetTurret();

        TestGame.Restart();
        Assert.True(PlayerInfo.Instance.GetMyTurretHave(ETURRET.LASER));
        // After the restart, drag-and-drop follows ownership: LASER was bought and DRILL was not.
        Assert.True(Button(ETURRET.LASER).isCanDragDrop);
        Assert.False(Button(ETURRET.DRILL).isCanDragDrop);
    }

    [Fact]
    public void PaidUpgradeAddsFiveLevelsAndPackageGetsOrUpgrades()
    {
        TestGame.StartReturning();
        Store.ApproveNextPurchase("upgrade_laser");
        // A paid upgrade takes LASER from level 1 to 6, i.e. five levels.
        Helper("BuyLASER").UpgradeTurret();
        Assert.Equal(6, PlayerInfo.Instance.GetMyTurretLevel(ETURRET.LASER));
        Assert.Equal("Lv. 6", Helper("BuyLASER").transform.Find("Level").GetComponent<UnityEngine.UI.Text>().text);

        Store.ApproveNextPurchase("turret_smite");
        Helper("BuySMITE").GetTurret();
        Store.ApproveNextPurchase("package_level3");
        // SMITE is already owned and goes from 1 to 6. PASS and AIRBOMB are granted at level 1,
        // which completes the trio that grants ALLKILL. The package's laser line shows the next
        // level as 11, LASER's current 6 plus five.
        Helper("PackageLevel3").BuyPackageLevel3();
        PlayerInfo info = PlayerInfo.Instance;
        Assert.Equal(6, info.GetMyTurretLevel(ETURRET.SMITE));
        Assert.Equal(1, info.GetMyTurretLevel(ETURRET.PASS));
        Assert.True(info.GetMyTurretHave(ETURRET.PASS) && info.GetMyTurretHave(ETURRET.AIRBOMB));
        Assert.True(info.GetMyTurretHave(ETURRET.ALLKILL));
        Assert.Equal("Lv. 11", Helper("PackageLevel3").transform.Find("energyLaser/Next").GetComponent<UnityEngine.UI.Text>().text);

        Store.ApproveNextPurchase("package_level2_5");
        // The redPackBought flag and ROTATELASER ownership must survive a restart.
        Helper("PackageLevel2_5").BuyPackageLevel2_5();
        TestGame.Restart();
        Assert.True(PlayerInfo.Instance.redPackBought);
        Assert.True(PlayerInfo.Instance.GetMyTurretHave(ETURRET.ROTATELASER));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        TestGame.Start();
        // No purchase is approved before these three calls. The later approval is for
        // turret_drill, not LASER's id, so none of the four calls grants anything.
        Helper("BuyLASER").GetTurret();
        Helper("BuyLASER").UpgradeTurret();
        Helper("PackageLevel2").BuyPackageLevel2();
        Store.ApproveNextPurchase("turret_drill");
        Helper("BuyLASER").GetTurret();

        PlayerInfo info = PlayerInfo.Instance;
        Assert.False(info.GetMyTurretHave(ETURRET.LASER));
        Assert.Equal(1, info.GetMyTurretLevel(ETURRET.LASER));
        Assert.False(info.GetMyTurretHave(ETURRET.GRAVITY));
        Assert.False(info.GetMyTurretHave(ETURRET.DRILL));
    }

    [Fact]
    public void RewardedVideoRewardsOnlyWhenWatchedToTheEnd()
    {
        TestGame.Start();
        int rewards = 0;
        // The first video is watched to the end and rewards. The second is cut short: it is shown
        // but does not reward.
        ADManager.Instance.ShowRewardedVideo(() => rewards++);
        IronSource.Agent.WatchesToEnd = false;
        ADManager.Instance.ShowRewardedVideo(() => rewards++);
        // None loaded: the SDK starts again and the video shows once it has loaded.
        IronSource.Agent.WatchesToEnd = true;
        IronSource.Agent.AdUnits.Remove(IronSourceAdUnits.REWARDED_VIDEO);
        ADManager.Instance.ShowRewardedVideo(() => rewards++);

        // Two rewards from three videos shown. The tracker also counts all three as seen.
        Assert.Equal(2, rewards);
        Assert.Equal(3, IronSource.Agent.RewardedVideosShown);
        Assert.Equal(3, ADManager.Instance.GetComponent<Percent.Event.PercentTracker>().RewardAdsSeen);
        ADManager.Instance.ShowInterstitialAd();
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void AdsStartWithThePhonesAppKey()
    {
        TestGame.Start();
        // The Android key is used by default. Setting Application.platform and calling InitAD
        // again switches to the iOS key.
        Assert.Equal("YOUR_IRONSOURCE_ANDROID_APP_KEY", IronSource.Agent.AppKey);
        Application.platform = RuntimePlatform.IPhonePlayer;
        ADManager.Instance.InitAD();
        Assert.Equal("YOUR_IRONSOURCE_IOS_APP_KEY", IronSource.Agent.AppKey);
    }

    [Fact]
    public void NoAdsSetsUpOnlyRewardedVideo()
    {
        TestGame.Start();
        // isRemoveAds is saved before the restart. Only the rewarded-video unit is then set up,
        // and interstitial and banner calls show nothing.
        PlayerInfo.Instance.myData.isRemoveAds = true;
        PlayerInfo.Instance.SaveData();
        TestGame.Restart();

        Assert.Equal(new[] { IronSourceAdUnits.REWARDED_VIDEO }, IronSource.Agent.AdUnits.ToArray());
        ADManager.Instance.ShowInterstitialAd();
        ADManager.Instance.ShowBanner();
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        Assert.False(IronSource.Agent.BannerShown);
    }

    [Fact]
    public void AchievementsAndBoardsAreReportedAfterSignIn()
    {
        TestGame.Start();
        SocialPlatformManager.Instance.ReportAchievementProgress("boss", 50.0);
        // A later, lower report of 20 must leave the recorded progress at 50.
        SocialPlatformManager.Instance.ReportAchievementProgress("boss", 20.0);
        SocialPlatformManager.Instance.ShowLeaderBoard();
        SocialPlatformManager.Instance.ShowAchieVEments();

        var board = (UnityEngine.SocialPlatforms.Local)Social.Active;
        Assert.Equal(50.0, board.Progress["boss"]);
        Assert.Equal(1, board.LeaderboardUIShown);
        Assert.Equal(1, board.AchievementsUIShown);
    }
}
