/*
 * Checks PlayerInfo's saved state and counters: what survives a restart, how buying certain
 * turrets grants ALLKILL, and how the shown coin eases toward targetCoin. It also covers the
 * rate-popup and boss-hint cadence, and the repair of a damaged save. Each test starts its own
 * game. Restart quits and reloads from the same save folder, so anything asserted afterwards was
 * read back from disk.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void TurretsPlanetMoonAndFlagsAreKeptAcrossARestart()
    {
        TestGame.StartReturning();
        PlayerInfo info = PlayerInfo.Instance;
        foreach (ETURRET turret in Enum.GetValues(typeof(ETURRET)))
        {
            // ALLKILL is not levelled or bought here. The loop buys SMITE, PASS and AIRBOMB, which
            // grants it, so after the restart ALLKILL is owned but still at level 1 while every
            // other turret is at 2.
            if (turret != ETURRET.NONE && turret != ETURRET.ALLKILL)
            {
                info.LevelUp(turret);
                info.BuyTurret(turret);
                Assert.NotEmpty(info.GetMyTurretName(turret));
            }
        }
        info.LevelUpPlanet();
        info.LevelUpMoon();
        info.BuyMoon();
        info.WatchedTutorials();
        info.ShowReservePrePareScenePopup();
        info.SoundOff();

        TestGame.Restart();
        info = PlayerInfo.Instance;
        foreach (ETURRET turret in Enum.GetValues(typeof(ETURRET)))
        {
            if (turret != ETURRET.NONE)
            {
                Assert.True(info.GetMyTurretHave(turret), turret.ToString());
                Assert.Equal(turret == ETURRET.ALLKILL ? 1 : 2, info.GetMyTurretLevel(turret));
            }
        }
        // One planet level-up moves HP from the level-1 value of 100 to 110. RoundTests relies on
        // the same step: 20 level-ups give 300.
        Assert.Equal("110/110", GameManager.Instance.myPlanet.myHpText.text);
        Assert.Equal(21f, GameManager.Instance.myPlanet.myMoon.attack.damage);
        Assert.False(info.showTutorials);
        Assert.False(UIManager.Instance.tutorialObj.activeSelf);
        Assert.True(info.prepareSceneShow);
        Assert.False(info.myData.isSoundOn);
    }

    [Fact]
    public void BigBangComesWithSmitePassAndAirbomb()
    {
        TestGame.Start();
        PlayerInfo info = PlayerInfo.Instance;
        info.BuyTurret(ETURRET.SMITE);
        info.BuyTurret(ETURRET.PASS);
        Assert.False(info.GetMyTurretHave(ETURRET.ALLKILL));
        info.BuyTurret(ETURRET.AIRBOMB);
        Assert.True(info.GetMyTurretHave(ETURRET.ALLKILL));
    }

    [Fact]
    public void CoinSyncReachesTheTargetInHalfASecondRoundedAndDoubles()
    {
        TestGame.Start();
        PlayerInfo info = PlayerInfo.Instance;
        // Starting from 700, the target becomes 800.6, shown as 801. After 0.25 s the coin must be
        // partway there (720–780), and after 0.55 s in total exactly 801.
        info.AddCoin(100.6m);
        TestGame.Run(0.25f);
        Assert.InRange((decimal)info.myData.coin, 720m, 780m);
        TestGame.Run(0.3f);
        Assert.Equal(801m, (decimal)info.myData.coin);
        Assert.Equal(801m, info.targetCoin);

        // With the doubling bought, the three AddCoin calls together must move the coin from 801
        // to 826, a net 25.
        info.BuyCoin2Multi();
        info.AddCoin(10m);
        info.AddCoin(-5m);
        info.AddCoin(10m, true);
        TestGame.Run(0.6f);
        Assert.Equal(826m, (decimal)info.myData.coin);
    }

    [Fact]
    public void RatePopupAndHowToKillBossCycles()
    {
        TestGame.Start();
        PlayerInfo info = PlayerInfo.Instance;
        // The rate popup becomes available only after six game starts. The restart at the third
        // start checks that the count is saved.
        for (int i = 0; i < 6; i++)
        {
            if (i == 3)
            {
                TestGame.Restart(); // the starts count across sessions
                info = PlayerInfo.Instance;
            }
            Assert.False(info.canWatchRatePopup);
            info.GameStartRatePopupCheck();
        }
        Assert.True(info.canWatchRatePopup);
        info.WatchedRatePopup();
        Assert.False(info.canWatchRatePopup);

        // Seven calls must answer true on the 1st, 4th and 7th, i.e. every third call starting
        // with the first.
        bool[] shows = new bool[7];
        for (int i = 0; i < shows.Length; i++)
        {
            shows[i] = info.ShowHowToKillBoss();
        }
        Assert.Equal(new[] { true, false, false, true, false, false, true }, shows);
    }

    [Fact]
    public void LostDataIsRepairedOnStart()
    {
        TestGame.Start();
        PlayerInfo info = PlayerInfo.Instance;
        // After planet_Level is zeroed and saved, the restart must give the defaults of a new save
        // seen in StartTests: level 1, 700 coins and five zero high scores.
        info.AddCoin(50m, true);
        info.myData.planet_Level = 0;
        info.SaveData();

        TestGame.Restart();
        info = PlayerInfo.Instance;
        Assert.Equal(1, (int)info.myData.planet_Level);
        Assert.Equal(700m, (decimal)info.myData.coin);
        Assert.Equal(new int[5], info.myData.highScore);
    }
}
