/*
 * Checks a fresh start and a returning one. A fresh start activates the main scene at build index
 * 1 with a new save's defaults, ads set up and the player signed in. A new player's intro leads
 * into a round by itself, while a returning player lands on customize with play disabled.
 * High-score tables insert each score at its rank and persist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsMainSceneWithNewSaveAdsAndSignIn()
    {
        TestGame.Start();

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        PlayerInfo info = PlayerInfo.Instance;
        Assert.Equal(700m, (decimal)info.myData.coin);
        Assert.Equal(1, (int)info.myData.planet_Level);
        Assert.Equal(1, info.GetMyTurretLevel(ETURRET.LASER));
        // Eight slots, each holding the enum's default value.
        Assert.Equal(new ETURRET[8], info.myData.turrets);
        Assert.Contains(IronSourceAdUnits.INTERSTITIAL, IronSource.Agent.AdUnits);
        Assert.True(Social.localUser.authenticated);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FirstPlayShowsIntroThenStartsRoundAndReturningPlayerGetsCustomize()
    {
        TestGame.Start();
        UIManager ui = UIManager.Instance;
        Assert.True(ui.firstPlayObj.activeSelf);
        Assert.False(GameManager.Instance.isGameStart);

        // The intro must end and the round start within 3 s.
        TestGame.Run(3f, () => GameManager.Instance.isGameStart);

        Assert.True(GameManager.Instance.isGameStart);
        Assert.False(ui.firstPlayObj.activeSelf);
        Assert.False(PlayerInfo.Instance.isFirstPlay);

        TestGame.Restart();
        Assert.False(UIManager.Instance.firstPlayObj.activeSelf);
        Assert.True(UIManager.Instance.customizeObj.activeSelf);
        Assert.False(UIManager.Instance.normalPlayButton.interactable);
    }

    [Fact]
    public void SaveScoreInsertsRanksAndTheSaveSurvivesRestart()
    {
        TestGame.Start();
        PlayerInfo info = PlayerInfo.Instance;
        int[] ranks = new int[4];
        // SaveScore returns the rank a score took. 50 takes rank 0; 80 takes rank 0 and pushes 50
        // down; the second 50 takes rank 1; 10 takes rank 3. The five-entry table ends as 80, 50,
        // 50, 10, 0.
        int[] scores = { 50, 80, 50, 10 };
        for (int i = 0; i < scores.Length; i++)
        {
            info.score = scores[i];
            ranks[i] = info.SaveScore();
        }
        Assert.Equal(new[] { 0, 0, 1, 3 }, ranks);
        Assert.Equal(new[] { 80, 50, 50, 10, 0 }, info.myData.highScore);

        // One WaveStart makes wave 2, which becomes the best wave at rank 0.
        GameManager.Instance.WaveStart();
        Assert.Equal(0, info.SaveWaveScore());
        Assert.Equal(2, info.myData.highWave[0]);

        TestGame.Restart();
        Assert.Equal(new[] { 80, 50, 50, 10, 0 }, PlayerInfo.Instance.myData.highScore);
        Assert.Equal(2, PlayerInfo.Instance.myData.highWave[0]);
    }
}
