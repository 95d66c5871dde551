/*
 * Plays whole rounds and parts of rounds: spawning, enemy HP by wave and mode, kill rewards, the
 * boss after 69 kills, spawn patterns, planet damage, pause and the speed-up button. PlayArmed
 * sets up a strong run and lets a Session press the normal play button. Helpers watch pools frame
 * by frame through TestGame.Run's stop callback and return false so the run continues.
 * PatternsAlone calls non-public spawn patterns by name through reflection on a stopped spawner.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Eight turrets, filling slots 0 to 7.
    /// </summary>
    static readonly ETURRET[] Eight =
    {
        ETURRET.NORMAL_SINGLE, ETURRET.NORMAL_MULTIPLE, ETURRET.LASER, ETURRET.GUIDED_SINGLE,
        ETURRET.SPLASH, ETURRET.Y, ETURRET.DRILL, ETURRET.GUIDED_MULTIPLE,
    };

    static void PlayArmed(float seconds)
    {
        Session session = CustomizeTests.Owning(Eight);
        // Twenty planet level-ups at +10 HP each take the planet from 100 to 300 HP, the "300/300"
        // checked after Back.
        for (int i = 0; i < 20; i++)
        {
            PlayerInfo.Instance.LevelUpPlanet();
        }
        foreach (ETURRET turret in Eight)
        {
            PlayerInfo.Instance.LevelUp(turret);
        }
        for (int i = 0; i < Eight.Length; i++)
        {
            session.Place(Eight[i], i);
        }
        // A separate session with the requested seconds presses play. The first session only
        // bought and placed the turrets.
        new Session(new StringWriter(), seconds).Play(UIManager.Instance.normalPlayButton);
    }

    static IEnumerable<EnemyHealth> Enemies(string pool = "Enemy")
    {
        // GetComponentsInChildren without includeInactive returns only active objects, so this
        // lists live enemies, not idle pooled ones.
        return ObjectPoolManager.Instance.objectPoolTable[pool].GetComponentsInChildren<EnemyHealth>();
    }

    [Fact]
    public void NormalRoundReachesWaveTwoAndEndsWithRanks()
    {
        PlayArmed(300f);

        UIManager ui = UIManager.Instance;
        PlayerInfo info = PlayerInfo.Instance;
        Assert.True(ui.resultObj.activeSelf);
        Assert.Equal("GAME OVER", ui.resultTitleText.text);
        Assert.True(GameManager.Instance.WaveNum >= 2);
        Assert.True(info.score > 0);
        Assert.True(info.targetCoin > 700m);
        // The first recorded score ranks first. It is stored in highScore[0] and posted to both
        // leaderboards.
        Assert.Equal("RANK 1", ui.resultScoreRankText.text);
        Assert.Equal((int)info.score, info.myData.highScore[0]);
        var board = (UnityEngine.SocialPlatforms.Local)Social.Active;
        Assert.Equal((int)info.score, board.BestScores[SocialPlatformManager.HIGH_SCORE_LEADER_BOARD]);
        Assert.Equal((int)GameManager.Instance.WaveNum, board.BestScores[SocialPlatformManager.BEST_WAVE_LEADER_BOARD]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackReturnsToCustomizeAndASecondRoundPlays()
    {
        PlayArmed(300f);
        UIManager ui = UIManager.Instance;
        Session.Press(ui.resultObj.transform.Find("BackButton").GetComponent<UnityEngine.UI.Button>());

        Assert.True(ui.customizeObj.activeSelf);
        Assert.False(ui.resultObj.activeSelf);
        // Back must restore the planet to full 300 HP, clear all live enemies and keep the eight
        // slots in order.
        Assert.Equal("300/300", GameManager.Instance.myPlanet.myHpText.text);
        Assert.Empty(Enemies());
        Assert.Equal(Eight, PlayerInfo.Instance.myData.turrets);

        new Session(new StringWriter(), 5f).Play(ui.normalPlayButton);
        Assert.True(GameManager.Instance.isGameStart);
        // The second round starts again from wave 1.
        Assert.Equal(1, (int)GameManager.Instance.WaveNum);
        Assert.True(PlayerInfo.Instance.score > 0);
    }

    static int SpawnsIn(float seconds)
    {
        var live = new HashSet<EnemyHealth>();
        int spawns = 0;
        TestGame.Run(seconds, () =>
        {
            var now = new HashSet<EnemyHealth>(Enemies());
            // An enemy counts as spawned when it is live now but was not live in the previous
            // frame. A pooled object reused later is counted again.
            spawns += now.Count(e => !live.Contains(e));
            live = now;
            return false;
        });
        return spawns;
    }

    [Fact]
    public void SpawnRateAndHpFollowWaveAndMode()
    {
        TestGame.FirstRound();
        int normal = SpawnsIn(1.5f);
        // Wave-1 enemies in normal mode have 10 max HP.
        Assert.All(Enemies(), e => Assert.Equal(10f, e.maxHp));

        GameManager.Instance.GameOver();
        // The switch to infinity mode must spawn faster: 14–20 arrivals in 1.5 s against 8–11 in
        // normal mode, with at least one enemy at 220 HP.
        GameManager.Instance.GameStartInfinity();
        EnemySpawnManager.Instance.SpawnStart();
        TestGame.Run(0.8f);
        int infinity = SpawnsIn(1.5f);
        Assert.InRange(normal, 8, 11);
        Assert.InRange(infinity, 14, 20);
        Assert.Contains(Enemies(), e => e.maxHp == 220f);

        EnemyHealth health = Enemies().First();
        health.enemy.ChangeEnemyType(EENEMYTYPE.TYPE_02);
        // With the same input of 20, TYPE_02 must end with hp 30 and TYPE_03 with maxHp 10.
        health.SetHp(20f);
        Assert.Equal(30f, health.hp);
        health.enemy.ChangeEnemyType(EENEMYTYPE.TYPE_03);
        health.SetHp(20f);
        Assert.Equal(10f, health.maxHp);
    }

    [Fact]
    public void KillsGiveCoinsAndScoreDoubledWithCoin2MultiAndEvery70thBringsTheBoss()
    {
        TestGame.FirstRound();
        TestGame.Run(1f);
        PlayerInfo info = PlayerInfo.Instance;

        decimal coins = info.targetCoin;
        // The random seed is reset before each kill so both coin rolls match. After doubling is
        // bought, the gain must be exactly twice the first. The score rises by 50 per kill both
        // times.
        Random.InitState(5);
        Enemies().First().HurtDamage(100f);
        decimal single = info.targetCoin - coins;
        Assert.InRange(single, 3m, 4m);
        Assert.Equal(50, (int)info.score);

        info.BuyCoin2Multi();
        coins = info.targetCoin;
        Random.InitState(5);
        Enemies().First().HurtDamage(100f);
        Assert.Equal(2 * single, info.targetCoin - coins);
        Assert.Equal(100, (int)info.score);

        // After 0.6 s the shown coin must have caught up with targetCoin.
        TestGame.Run(0.6f);
        Assert.Equal(info.targetCoin, (decimal)info.myData.coin);

        TestGame.Run(30f, () =>
        {
            // Kills only as many enemies as are still needed, so the run stops at exactly 69
            // deaths. The 70th kill must then bring one boss within 5 s.
            foreach (EnemyHealth e in Enemies().Take(69 - EnemySpawnManager.Instance.dieEnemyCount))
            {
                e.HurtDamage(1000f);
            }
            return EnemySpawnManager.Instance.dieEnemyCount >= 69;
        });
        TestGame.Run(1f);
        Assert.Empty(Enemies("EnemyBoss"));
        Enemies().First().HurtDamage(1000f);
        TestGame.Run(5f, () => Enemies("EnemyBoss").Any());
        Assert.Single(Enemies("EnemyBoss"));
    }

    /// <summary>A first round on a planet that outlasts the test, the spawner stopped: only the patterns started here
    /// (EnemySpawnManager's own, by name) come.</summary>
    static EnemySpawnManager PatternsAlone(params string[] patterns)
    {
        TestGame.Start();
        PlayerInfo.Instance.myData.planet_Level = 1000;
        TestGame.Run(3f, () => GameManager.Instance.isGameStart);
        EnemySpawnManager spawner = EnemySpawnManager.Instance;
        spawner.AllEnemyDisppear(true);
        foreach (string pattern in patterns)
        {
            // GetMethod returns null for a wrong name, so a misspelt pattern fails at Invoke.
            typeof(EnemySpawnManager).GetMethod(pattern, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(spawner, null);
        }
        return spawner;
    }

    [Fact]
    public void PatternsCountOnlyTheEnemiesThePoolGaveAndLeaveNoHelperBehind()
    {
        EnemySpawnManager spawner = PatternsAlone("SpawnPatternHurricane12", "SpawnPatternHurricane6", "SpawnPatternHurricane4", "SpawnPatternDirection3");
        // While the warnings show, all but four of the pool's 60 enemies are taken to stand far off: most spawns fail.
        while (Enemies().Count() < 56)
        {
            ObjectPoolManager.TryGetNextObject("Enemy", new Vector3(100f, 100f, 0f), Quaternion.identity, out GameObject _);
        }
        // Waits for the spawnPos warning markers to disappear, up to 8 s.
        TestGame.Run(8f, () => GameObject.Find("spawnPos") == null);

        Assert.Null(GameObject.Find("spawnPos"));
        // Pattern enemies are TYPE_04. The spawner's count must equal exactly those the pool
        // actually handed out.
        int live = Enemies().Count(e => e.enemy.myEnemyType == EENEMYTYPE.TYPE_04);
        Assert.True(live > 0);
        Assert.Equal(live, spawner.patternEnemySpawnCount);
        spawner.AllEnemyDisppear(false); // as when the unique boss comes
        Assert.Equal(0, spawner.patternEnemySpawnCount);
    }

    [Fact]
    public void RotatingPatternTurnsByTheSecondAtAnyFrameRateAndAnEmpHoldsIt()
    {
        PatternsAlone("SpawnPatternRotateRandom");
        Enemy[] movers = null;
        // Waits for exactly two movers. The second is then held by a 1 s EMP.
        TestGame.Run(4f, () => (movers = Enemies().Select(e => e.enemy).ToArray()).Length == 2);
        movers[1].Emp(1f);
        Vector3 held = movers[1].transform.position;

        // The frame rate doubles after the spawn: the turn stays 150-210 degrees a second.
        float fastest = 0f;
        Vector3 up = movers[0].modelTrans.up;
        // Runs at most 240 steps, 4 s at 1/60 s each, or until the first mover is deactivated.
        for (int i = 0; i < 240 && movers[0].gameObject.activeSelf; i++)
        {
            Engine.Step(1f / 60f);
            // The angle turned in one 1/60 s step times 60 gives degrees per second. For example,
            // 3° in a step is 180°/s.
            fastest = Mathf.Max(fastest, Vector3.Angle(up, movers[0].modelTrans.up) * 60f);
            up = movers[0].modelTrans.up;
            if (i == 30)
            {
                // Half a second in, still inside the 1 s EMP, the held enemy must not have moved.
                Assert.Equal(held, movers[1].transform.position);
            }
        }
        Assert.InRange(fastest, 149f, 211f);
    }

    [Fact]
    public void PlanetDamageGrowsWithTheWaveAndBossHitsTriple()
    {
        TestGame.FirstRound();
        Planet planet = GameManager.Instance.myPlanet;

        // A wave-1 hit costs 10 of 100 HP. Two WaveStart calls reach wave 3, where a hit costs 20,
        // and a boss hit costs three times that: 70 → 10.
        planet.Hit();
        Assert.Equal("90/100", planet.myHpText.text);
        GameManager.Instance.WaveStart();
        GameManager.Instance.WaveStart();
        planet.Hit();
        Assert.Equal("70/100", planet.myHpText.text);
        planet.BossHit();
        Assert.Equal("10/100", planet.myHpText.text);
    }

    [Fact]
    public void PauseStopsTheClockAndAutoRunsItFourTimesFaster()
    {
        TestGame.FirstRound();
        TestGame.Run(1f);
        UnityEngine.UI.Button pause = UIManager.Instance.mainGameTrans.Find("PauseButton").GetComponent<UnityEngine.UI.Button>();
        // While paused, 30 frames must leave the time text unchanged. Pressing pause again must
        // restore timeScale to 1.
        Session.Press(pause);
        string stopped = UIManager.Instance.mainGameTimeText.text;
        for (int i = 0; i < 30; i++)
        {
            UnityEngine.Engine.Step(Program.Frame);
        }
        Assert.Equal(stopped, UIManager.Instance.mainGameTimeText.text);
        Session.Press(pause);
        Assert.Equal(1f, Time.timeScale);

        AutoButton auto = UIManager.Instance.mainGameTrans.GetComponentInChildren<AutoButton>();
        float start = GameManager.Instance.nowGameTime;
        // While auto is held, the 30 frames must advance nowGameTime by about 4 s. Releasing it
        // must restore timeScale to 1.
        auto.OnPointerDown(null);
        for (int i = 0; i < 30; i++)
        {
            UnityEngine.Engine.Step(Program.Frame);
        }
        Assert.InRange(GameManager.Instance.nowGameTime - start, 3.9f, 4.1f);
        auto.OnPointerUp(null);
        Assert.Equal(1f, Time.timeScale);
    }
}
