/*
 * Tests of the unique bosses and infinity rounds that drive the real game singletons through
 * shared static helpers. Round gives the player a turret and saved data, and Play presses a play
 * button and calls WaveStart until the wanted wave is reached. SpawnBossWithDraw then searches for
 * a Random seed so the spawner's draw lands in a chosen band, which picks the boss. Each test
 * advances simulated time with TestGame.Run, either for a fixed span or until a condition holds,
 * and checks UI objects, music, pool copies and HP. Every test ends by asserting that the engine
 * logged no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The unique bosses (rotate, snake, charger), their rules per mode, and infinity rounds.</summary>
public class BossTests
{
    static GameManager Game => GameManager.Instance;
    static Planet MyPlanet => GameManager.Instance.myPlanet;
    /// <summary>
    /// Parses the text before the slash, so "295/400" gives 295; a text with no number before the
    /// slash throws.
    /// </summary>
    static int PlanetHp => int.Parse(MyPlanet.myHpText.text.Split('/')[0]);
    /// <summary>
    /// Gives "none" when nothing plays, so a test can assert silence as a plain string.
    /// </summary>
    static string Music => BGMManager.Instance.bgmSource.isPlaying ? BGMManager.Instance.bgmSource.clip.name : "none";

    /// <summary>
    /// Lists the pool object's children in transform order, active or not.
    /// </summary>
    static GameObject[] Copies(string pool) =>
        ObjectPoolManager.Instance.objectPoolTable[pool].transform.Cast<Transform>().Select(t => t.gameObject).ToArray();

    /// <summary>
    /// Takes the first copy in the pool; an empty pool throws IndexOutOfRangeException.
    /// </summary>
    static GameObject Boss(string pool) => Copies(pool)[0];

    /// <summary>
    /// Counts copies by their own activeSelf flag only.
    /// </summary>
    static int Active(string pool) => Copies(pool).Count(o => o.activeSelf);

    /// <summary>A returning player with a turret on the planet, a saved planet level (HP 100 + 10 per level above 1;
    /// infinity rounds need thousands) and whether the unique boss was killed before plays a round (normal or
    /// infinity), brought to wave `wave` through the game's own WaveStart.</summary>
    static void Round(bool infinity, int wave, int planetLevel = 1, bool killedBossBefore = false)
    {
        CustomizeTests.Owning(ETURRET.NORMAL_SINGLE).Place(ETURRET.NORMAL_SINGLE, 0);
        // Both values are written before Play presses the button, so the round it starts sees
        // them.
        PlayerInfo.Instance.myData.planet_Level = planetLevel;
        PlayerInfo.Instance.myData.killUniqueBoss = killedBossBefore;
        Play(infinity, wave);
    }

    static void Play(bool infinity, int wave)
    {
        Session.Press(infinity ? UIManager.Instance.infinityPlayButton : UIManager.Instance.normalPlayButton);
        // Makes no call when the round already stands at `wave`; the loop only ends if each
        // WaveStart raises WaveNum.
        while (Game.WaveNum < wave)
        {
            Game.WaveStart();
        }
    }

    /// <summary>SpawnBoss with Random seeded so that SpawnBossCorou's draw (0..100) falls in (from, to].</summary>
    static void SpawnBossWithDraw(float from, float to)
    {
        // Searches upward from seed 0 with no bound, so an empty band such as (30, 30] never
        // returns; the band (0, 30] stops at the first seed whose first draw is at most 30.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            float draw = UnityEngine.Random.Range(0f, 100f);
            if (draw > from && draw <= to)
            {
                // Reseeds with the found seed so the spawner's first Range(0, 100) call repeats
                // the draw just tested; this holds only if that draw is the first Random call made
                // after seeding.
                UnityEngine.Random.InitState(seed);
                EnemySpawnManager.Instance.SpawnBoss();
                return;
            }
        }
    }

    /// <summary>Runs until the boss has come down and started moving (SpawnBossCorou: 2 s warning, 5.5 s entrance).</summary>
    static void UntilBossMoves() => TestGame.Run(7.6f);

    [Fact]
    public void UniqueBossFirstKillIsSavedAndCelebratedThenALaterKillClearsTheRound()
    {
        Round(false, 20);
        UIManager ui = UIManager.Instance;
        EnemySpawnManager.Instance.SpawnBoss();
        // The warning is expected as soon as SpawnBoss returns, before any time passes.
        Assert.True(ui.warningObj.activeSelf);
        EnemyHealth boss = Boss("UniqueBoss").GetComponent<EnemyHealth>();
        UntilBossMoves();
        Assert.Equal("chaos", Music);
        Assert.Equal("HP", Game.waveText.text);
        // The boss's HP is shown truncated to an int in the wave number text, under the "HP"
        // label.
        Assert.Equal(((int)boss.hp).ToString(), Game.waveNumText.text);

        boss.HurtDamage(boss.hp);
        Assert.True(PlayerInfo.Instance.myData.killUniqueBoss);
        var fireworks = new HashSet<GameObject>();
        bool victory = false;
        // The callback runs on every step, so victory records whether the victory screen and music
        // were ever up together, and fireworks gathers every child the victory object has shown;
        // the run stops once the first-clear text appears.
        TestGame.Run(16f, () =>
        {
            victory |= ui.firstClearVictoryObj.activeSelf && Music == "victory";
            fireworks.UnionWith(ui.firstClearVictoryObj.transform.Cast<Transform>().Select(t => t.gameObject));
            return ui.firstClearTextObj.activeSelf;
        });
        Assert.True(victory);
        Assert.Equal(4, fireworks.Count);
        Assert.True(ui.firstClearTextObj.activeSelf);
        Assert.False(ui.firstClearVictoryObj.activeSelf);
        // A first clear ends the game without the usual result screen.
        Assert.False(Game.isGameStart);
        Assert.False(ui.resultObj.activeSelf);
        Session.Press(ui.firstClearTextObj.transform.Find("BackButton").GetComponent<UnityEngine.UI.Button>());
        Assert.True(ui.customizeObj.activeSelf);
        Assert.True(Game.myPlanet.planetList[0].gameObject.activeSelf);
        Assert.False(Boss("UniqueBoss").activeSelf);

        TestGame.Restart();
        Assert.True(PlayerInfo.Instance.myData.killUniqueBoss);
        // Play skips Round's setup, so this second round uses whatever Restart carried over,
        // including the saved kill flag.
        Play(false, 20);
        EnemySpawnManager.Instance.SpawnBoss();
        boss = Boss("UniqueBoss").GetComponent<EnemyHealth>();
        UntilBossMoves();
        boss.HurtDamage(boss.hp);
        // UIManager.Instance is read again because the earlier reference was taken before Restart.
        ui = UIManager.Instance;
        TestGame.Run(10f, () => ui.resultObj.activeSelf);
        Assert.Equal("CLEAR", ui.resultTitleText.text);
        Assert.Equal("20", ui.resultWaveText.text);
        Assert.False(ui.firstClearVictoryObj.activeSelf);
        Assert.Equal("none", Music);
        float clearTime = PlayerInfo.Instance.myData.myClearTime;
        Assert.Equal(Game.nowGameTime, clearTime);
        // The clear time is the elapsed game time at the kill, which comes just after the 7.6 s
        // wait.
        Assert.InRange(clearTime, 7.6f, 8f);
        TestGame.Restart();
        // The saved clear time is expected to survive another restart.
        Assert.Equal(clearTime, PlayerInfo.Instance.myData.myClearTime);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UniqueBossWeaponsOpenFireAndDrillThePlanet()
    {
        // Planet level 31 gives 100 + 10 * 30 = 400 HP, the full bar that the asserts below check.
        Round(false, 20, 31);
        EnemySpawnManager.Instance.SpawnBoss();
        GameObject boss = Boss("UniqueBoss");
        TestGame.Run(8.5f);
        Assert.True(boss.transform.Find("Weapon").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.True(Active("EnemyProjectile") > 0 && Active("EnemyLaserProjectile") > 0 && Active("EnemyMine") > 0);
        Assert.Equal("400/400", MyPlanet.myHpText.text);

        // Only the boss is left to hurt the planet: the spawner stops and the wave enemies go, as on the boss's death.
        EnemySpawnManager.Instance.AllEnemyDisppear(true);
        // Runs until the planet's HP text first changes, for up to 8 s.
        TestGame.Run(8f, () => MyPlanet.myHpText.text != "400/400");
        Assert.Equal("295/400", MyPlanet.myHpText.text); // a weapon's hit at wave 20: 10 + 5 * 19, not the body's x3
        Assert.False(MyPlanet.isTriggerStay); // the boss's eye is not on the planet yet
        // Expects at least one drill within 1 unit of the world origin, where the position checks
        // in this class place the planet.
        Assert.Contains(boss.GetComponentsInChildren<EnemyDrill>(), d => d.transform.position.magnitude < 1f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SnakeBossGrowsSixFiringTailsThatFollowItsHead()
    {
        // Level 1000 gives the planet 100 + 10 * 999 = 10090 HP, and in infinity mode wave 5 is a
        // unique-boss wave.
        Round(true, 5, 1000);
        // A draw in (30, 65] picks the snake.
        SpawnBossWithDraw(30f, 65f);
        EnemyHead head = Boss("UniqueSnake").GetComponent<EnemyHead>();
        TestGame.Run(10f, () => head.tailList.Count == 1);
        Assert.Single(head.tailList);
        EnemyTail first = head.tailList[0];
        Vector3 headFrom = head.transform.position;
        Vector3 tailFrom = first.transform.position;
        TestGame.Run(0.3f);
        float headMoved = (head.transform.position - headFrom).magnitude;
        Assert.InRange(headMoved, 0.5f, 1f); // 3 per second toward the planet
        // The first tail is expected to move the same distance as the head, within 0.05.
        Assert.Equal(headMoved, (first.transform.position - tailFrom).magnitude, 0.05f);

        TestGame.Run(3f, () => head.tailList.Count == 6);
        Assert.Equal(6, head.tailList.Count);
        for (int i = 0; i < 6; i++)
        {
            EnemyTail tail = head.tailList[i];
            // Tail 0 follows the head, and every later tail follows the tail before it.
            EnemySnake parent = i == 0 ? head : head.tailList[i - 1];
            Assert.Same(parent, tail.myParent);
            // Neighbouring links stay two tail radii apart, which is to say they touch.
            Assert.Equal(2f * tail.radius, Vector3.Distance(tail.transform.position, parent.transform.position), 0.05f);
            // Each link lies farther from the origin than its parent, so the chain trails out
            // behind the head.
            Assert.True(tail.transform.position.magnitude > parent.transform.position.magnitude);
        }
        Assert.True(Active("EnemyProjectile") > 0); // the head has no weapons: these are the tails' shots

        // The open eye turns toward the planet one step every other frame.
        Transform eye = head.transform.Find("LayerEye/Eye");
        // Moving the head changes the direction of the planet, so the eye has to turn.
        head.transform.position = new Vector3(-5f, 5f, 0f);
        Vector3 up = eye.up;
        Engine.Step(Program.Frame);
        Engine.Step(Program.Frame);
        // Two frames make one turning step, which is expected to measure between 2.5 and 5
        // degrees.
        Assert.InRange(Vector3.Angle(up, eye.up), 2.5f, 5f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ChargerTurnsInvincibleAndChargesThePlanetInsideTheWallBox()
    {
        Round(true, 5, 1000);
        // A draw in (65, 100] picks the charger.
        SpawnBossWithDraw(65f, 100f);
        GameObject charger = Boss("UniqueCharger");
        EnemyHealth health = charger.GetComponent<EnemyHealth>();
        Rigidbody2D body = charger.GetComponent<Rigidbody2D>();
        Transform[] walls = { Game.wallBox.topWallTrans, Game.wallBox.bottomWallTrans, Game.wallBox.leftWallTrans, Game.wallBox.rightWallTrans };
        // The wall box stays off until the charger turns invincible.
        Assert.All(walls, w => Assert.False(w.gameObject.activeSelf));

        TestGame.Run(12f, () => health.isInvincible);
        Assert.True(health.isInvincible);
        Assert.All(walls, w => Assert.True(w.gameObject.activeSelf));
        float hp = health.hp;
        health.HurtDamage(1000f);
        // 1000 damage leaves HP unchanged while the charger is invincible.
        Assert.Equal(hp, health.hp);

        TestGame.Run(4f, () => body.velocity.magnitude > 20f);
        Assert.False(body.isKinematic);
        // The Vector3 difference becomes a Vector2 with z dropped, and a dot product above 0.99
        // means the charge runs within about 8 degrees of the planet direction.
        Vector2 toPlanet = (MyPlanet.transform.position - charger.transform.position).normalized;
        Assert.True(Vector2.Dot(body.velocity.normalized, toPlanet) > 0.99f);
        bool throughPlanet = false;
        TestGame.Run(2f, () =>
        {
            throughPlanet |= MyPlanet.isTriggerStay;
            // The stub's == allows a tiny tolerance, so this stops once the body has come to rest.
            return body.velocity == Vector2.zero;
        });
        Assert.True(throughPlanet);
        float wallFace = Game.wallBox.bottomWallTrans.position.y + 0.5f;
        // The bottom wall's face is taken as its centre y plus 0.5, and the charger is expected to
        // rest 0.5 to 0.7 above that face.
        Assert.InRange(charger.transform.position.y, wallFace + 0.5f, wallFace + 0.7f); // stopped by the bottom wall
        Assert.True(health.isInvincible);

        TestGame.Run(3f, () => !health.isInvincible);
        // Walls go off again when the invincibility ends.
        Assert.All(walls, w => Assert.False(w.gameObject.activeSelf));
        float y = charger.transform.position.y;
        TestGame.Run(0.5f);
        Assert.True(charger.transform.position.y > y + 0.3f); // walks on toward the planet
        health.HurtDamage(1000f);
        Assert.Equal(hp - 1000f, health.hp);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InfinityRoundPassesAUniqueBossToTheNextWaveWithBgm2()
    {
        // A returning player who has already killed the unique boss starts an infinity round at
        // wave 5.
        Round(true, 5, 1000, killedBossBefore: true);
        Assert.Equal("bgm2", Music);
        SpawnBossWithDraw(0f, 30f);
        EnemyHealth boss = Boss("UniqueBoss").GetComponent<EnemyHealth>();
        UntilBossMoves();
        Assert.Equal("chaos", Music);

        boss.HurtDamage(boss.hp);
        TestGame.Run(8f, () => !boss.gameObject.activeSelf);
        Assert.False(boss.gameObject.activeSelf);
        Assert.True(Game.isGameStart);
        // After the kill the round goes on to wave 6 rather than ending, and no result screen
        // appears.
        Assert.Equal(6, (int)Game.WaveNum);
        Assert.Equal("bgm2", Music);
        Assert.Equal("Wave", Game.waveText.text);
        Assert.Equal("6", Game.waveNumText.text);
        // The next wave's enemies come with infinity mode's HP for wave 6: 6 * 20 + 200.
        TestGame.Run(2f, () => Active("Enemy") > 0);
        Assert.Contains(Copies("Enemy"), e => e.activeSelf && e.GetComponent<EnemyHealth>().maxHp == 320f);
        Assert.False(UIManager.Instance.resultObj.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>SpawnBossCorou: a wave boss before the unique wave (its HP), then at the unique wave (every 20 in
    /// normal mode, every 5 in infinity) the unique boss: always "UniqueBoss" in normal mode, picked by the draw in
    /// infinity mode (up to 30 rotate, up to 65 snake, else charger), with 8 times the wave boss's HP formula.</summary>
    [Theory]
    [InlineData(false, 19, 20, 4750f, 40000f)]    // wave * 250; 20 * 250 * 8
    [InlineData(true, 9, 5, 9500f, 120000f)]      // (9 * 20 + 200) * 25; (10 * 40 + 200) * 25 * 8
    public void BossChoiceAndHpPerModeAndWave(bool infinity, int wave, int interval, float waveBossHp, float uniqueHp)
    {
        Round(infinity, wave);
        EnemySpawnManager spawner = EnemySpawnManager.Instance;
        // At wave 19 in normal mode and wave 9 in infinity mode, the boss spawned is the wave
        // boss, not a unique one.
        spawner.SpawnBoss();
        EnemyHealth waveBoss = Boss("EnemyBoss").GetComponent<EnemyHealth>();
        Assert.True(waveBoss.gameObject.activeSelf);
        Assert.False(spawner.isSpawnUniqueBoss);
        Assert.Equal(interval, spawner.UniqueBossIntervalCount);
        Assert.Equal(waveBossHp, waveBoss.maxHp);

        waveBoss.HurtDamage(waveBoss.hp);
        // Killing the wave boss is expected to move to the next wave, the unique wave, within 0.5
        // s.
        TestGame.Run(0.5f, () => Game.WaveNum == wave + 1);
        Assert.Equal(wave + 1, (int)Game.WaveNum);

        var picks = infinity
            ? new[] { ("UniqueBoss", 0f, 30f), ("UniqueSnake", 30f, 65f), ("UniqueCharger", 65f, 100f) }
            : new[] { ("UniqueBoss", 30f, 65f) };
        foreach ((string pool, float from, float to) in picks)
        {
            // Each call spawns again at the same wave, and only the picked pool's first copy may
            // be active.
            SpawnBossWithDraw(from, to);
            Assert.True(spawner.isSpawnUniqueBoss);
            foreach (string unique in new[] { "UniqueBoss", "UniqueSnake", "UniqueCharger" })
            {
                Assert.Equal(unique == pool, Boss(unique).activeSelf);
            }
        }
        // The last pick is UniqueBoss in normal mode and UniqueCharger in infinity mode.
        EnemyHealth last = Boss(picks[picks.Length - 1].Item1).GetComponent<EnemyHealth>();
        // 2.1 s passes the 2 s warning, after which the unique boss's HP is set.
        TestGame.Run(2.1f);
        Assert.Equal(uniqueHp, last.maxHp);
        // The float's ToString matches the text, for example "40000" for 40000f.
        Assert.Equal(uniqueHp.ToString(), Game.waveNumText.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void InfinityModeHitsThePlanetTwentyWavesHarderAndGivesEnemiesItsHp()
    {
        Round(true, 1, 1000);
        Assert.Equal(10090, PlanetHp);
        // Waits up to 8 s for the first hit of wave 1 on the planet.
        TestGame.Run(8f, () => PlanetHp < 10090);
        Assert.Equal(10090 - 110, PlanetHp); // an enemy's hit at wave 1: 10 + 5 * (1 + 20 - 1)

        while (Game.WaveNum < 12)
        {
            Game.WaveStart();
        }
        // Waits for a wave 12 enemy with 680 max HP to spawn.
        TestGame.Run(1f, () => Copies("Enemy").Any(e => e.activeSelf && e.GetComponent<EnemyHealth>().maxHp == 680f));
        // Wave 12 enemies: 12 * (12 / 10 + 1) * 20 + 200 (wave 1: 220, see RoundTests).
        Assert.Contains(Copies("Enemy"), e => e.activeSelf && e.GetComponent<EnemyHealth>().maxHp == 680f);
        int hp = PlanetHp;
        MyPlanet.Hit();
        Assert.Equal(hp - 165, PlanetHp); // 10 + 5 * (12 + 20 - 1)
        MyPlanet.BossHit();
        Assert.Equal(hp - 165 - 195, PlanetHp); // a boss's body: (10 + 5 * (12 - 1)) * 3, as in normal mode
        Assert.Empty(Engine.Errors);
    }
}
