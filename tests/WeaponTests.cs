/*
 * Each test puts one turret on slot 0 through Ready, presses a play button, and lets Watch sample
 * the pooled enemies and damage texts once per frame through TestGame.Run, gathering what happened
 * into a Seen. Look keeps each pooled enemy's last hp and distance from the origin and, while the
 * enemy's private move-pause flag is set, the distance where that hold began. It drops these
 * entries when the object goes inactive, so a reused pool object starts fresh. Tests that need
 * more pass a frame callback that gets the live enemies each frame. Watch also asserts that the
 * engine logged no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each weapon alone on the planet, a round started with the play button, its effect on the enemies
/// (wave 1: normal enemies have 10 hp, 220 in infinity mode; a kill gives 50 score and 3-4 coins).</summary>
public class WeaponTests
{
    // 10090 HP: the round outlasts the slow cool-downs (15 s, 25 s); a level 1 planet falls after ~8 s.
    const int StrongPlanet = 1000;
    /// <summary>
    /// GetField returns null if the private field is not found, and every later GetValue through
    /// that handle then throws.
    /// </summary>
    static readonly FieldInfo SlowRatio = typeof(Enemy).GetField("slowRatio", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly FieldInfo MovePause = typeof(Enemy).GetField("isMovePause", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>What a round showed: damage texts, hp lost by enemies that lived, the farthest an enemy was pushed
    /// away from the planet while held, kills, score and coins.</summary>
    class Seen
    {
        /// <summary>
        /// Damage gets each damage text's number once per showing; Hits gets each hp drop between
        /// two frames of an enemy that was active in both.
        /// </summary>
        public readonly List<int> Damage = new List<int>();
        public readonly List<float> Hits = new List<float>();
        public float Pushed;
        /// <summary>
        /// MostKillsAtOnce is the largest rise of the spawn manager's death count between two
        /// consecutive frames.
        /// </summary>
        public int Kills, Score, MostKillsAtOnce;
        /// <summary>
        /// Gain in targetCoin over the round, measured from the value read when Watch starts.
        /// </summary>
        public decimal Coins;
    }

    /// <summary>
    /// Unboxes the private flag; a value that is not a bool throws InvalidCastException.
    /// </summary>
    static bool Held(Enemy e) => (bool)MovePause.GetValue(e);

    /// <summary>
    /// Passing true also returns pooled objects that are hidden now; the array is taken once, so
    /// objects added to the pool later are not watched.
    /// </summary>
    static T[] Pool<T>(string name) where T : Component => ObjectPoolManager.Instance.objectPoolTable[name].GetComponentsInChildren<T>(true);

    /// <summary>A returning player owns the turret (paid), the planet at a level (and the moon), starts the game
    /// again and drags the turret onto slot 0.</summary>
    static void Ready(ETURRET turret, int planet, bool moon = false)
    {
        Session session = CustomizeTests.Owning(turret);
        // Level 1 without a moon keeps the running game; otherwise the data is saved and the game
        // restarted before the turret is placed.
        if (planet > 1 || moon)
        {
            if (moon) PlayerInfo.Instance.BuyMoon();
            PlayerInfo.Instance.myData.planet_Level = planet;
            PlayerInfo.Instance.SaveData();
            TestGame.Restart();
        }
        session.Place(turret, 0);
    }

    static Seen Play(ETURRET turret, float seconds, Action<List<Enemy>> frame = null, bool infinity = false, int planet = StrongPlanet)
    {
        Ready(turret, planet);
        UIManager ui = UIManager.Instance;
        return Watch(infinity ? ui.infinityPlayButton : ui.normalPlayButton, seconds, frame);
    }

    /// <summary>Presses play and watches the enemies each frame until the time is up or the result shows.</summary>
    static Seen Watch(Button play, float seconds, Action<List<Enemy>> frame = null)
    {
        var seen = new Seen();
        // The arrays are read once at press time and reused every frame.
        EnemyHealth[] enemies = Pool<EnemyHealth>("Enemy");
        Text[] texts = Pool<Text>("DamageText");
        var shown = new HashSet<Text>();
        var hp = new Dictionary<EnemyHealth, float>();
        var dist = new Dictionary<EnemyHealth, float>();
        var heldAt = new Dictionary<EnemyHealth, float>();
        // Baseline for the coin gain worked out after the run.
        decimal coins = PlayerInfo.Instance.targetCoin;
        int kills = 0;
        // Look is handed to TestGame.Run as its per-frame check; its result turns true once the
        // result panel is active.
        bool Look()
        {
            foreach (Text t in texts)
            {
                // A text is counted when it turns active and forgotten when it hides, so a pooled
                // text counts again on its next showing; int.Parse throws on text that is not a
                // whole number.
                if (!t.gameObject.activeInHierarchy) shown.Remove(t);
                else if (shown.Add(t)) seen.Damage.Add(int.Parse(t.text));
            }
            var live = new List<Enemy>();
            foreach (EnemyHealth e in enemies)
            {
                if (!e.gameObject.activeSelf)
                {
                    hp.Remove(e); dist.Remove(e); heldAt.Remove(e);
                    continue;
                }
                live.Add(e.enemy);
                // Example: 220 hp last frame and 210 now adds 10; an enemy on its first active
                // frame has no earlier hp, so nothing is added.
                if (hp.TryGetValue(e, out float h) && e.hp < h) seen.Hits.Add(h - e.hp);
                hp[e] = e.hp;
                float d = e.transform.position.magnitude;
                // When a hold starts, the baseline is the previous frame's distance if known, else
                // the current one; while held, Pushed keeps the largest gain, e.g. baseline 4.0
                // and now 5.4 gives 1.4.
                if (!Held(e.enemy)) heldAt.Remove(e);
                else if (!heldAt.ContainsKey(e)) heldAt[e] = dist.TryGetValue(e, out float before) ? before : d;
                else seen.Pushed = Math.Max(seen.Pushed, d - heldAt[e]);
                dist[e] = d;
            }
            frame?.Invoke(live);
            // Example: 12 deaths last frame and 30 now counts 18 at once.
            seen.MostKillsAtOnce = Math.Max(seen.MostKillsAtOnce, EnemySpawnManager.Instance.dieEnemyCount - kills);
            kills = EnemySpawnManager.Instance.dieEnemyCount;
            return UIManager.Instance.resultObj.activeSelf;
        }
        Session.Press(play);
        TestGame.Run(seconds, Look);
        // One more sample after the run, so the final frame's texts, hits and kills are counted.
        Look();
        seen.Kills = EnemySpawnManager.Instance.dieEnemyCount;
        seen.Score = PlayerInfo.Instance.score;
        seen.Coins = PlayerInfo.Instance.targetCoin - coins;
        Assert.Empty(Engine.Errors);
        return seen;
    }

    // Level-1 damage as each turret's FireStart computes it.
    [Theory]
    [InlineData(ETURRET.NORMAL_SINGLE, 10, 6f)]
    [InlineData(ETURRET.DRILL, 10, 12f)]
    [InlineData(ETURRET.LASER, 10, 5f)]
    [InlineData(ETURRET.SPLASH, 10, 6f)]
    [InlineData(ETURRET.GUIDED_SINGLE, 20, 6f)]
    [InlineData(ETURRET.SMITE, 100, 5f)]
    [InlineData(ETURRET.PASS, 70, 6f)]
    [InlineData(ETURRET.AIREXPLOSION, 10, 10f)]
    [InlineData(ETURRET.AIRDOT, 15, 14f)] // AirDotObj's own damage: the turret's is not passed on
    [InlineData(ETURRET.MINE, 120, 14f)]
    [InlineData(ETURRET.FLAMETHROWER, 40, 6f)]
    [InlineData(ETURRET.ROTATELASER, 80, 6f)]
    public void KillsWithItsDamage(ETURRET turret, int damage, float seconds)
    {
        Seen seen = Play(turret, seconds);
        // Distinct must be exactly the one value, so every text showed it; an empty list fails
        // too.
        Assert.Equal(new[] { damage }, seen.Damage.Distinct());
        Assert.True(seen.Kills > 0, "no kills");
        Assert.Equal(50 * seen.Kills, seen.Score);
        // Example: 5 kills must give 15 to 20 coins.
        Assert.InRange(seen.Coins, 3m * seen.Kills, 4m * seen.Kills);
    }

    [Theory]
    [InlineData(ETURRET.NORMAL_MULTIPLE, 3)]
    [InlineData(ETURRET.GUIDED_MULTIPLE, 2)]
    [InlineData(ETURRET.Y, 5)]
    [InlineData(ETURRET.PERCENT, 5)]
    public void LowersHpByItsDamage(ETURRET turret, int damage)
    {
        Seen seen = Play(turret, 6f);
        Assert.Equal(new[] { damage }, seen.Damage.Distinct());
        // At least one surviving enemy lost exactly this much between two frames.
        Assert.Contains((float)damage, seen.Hits);
    }

    [Fact]
    public void LaserTicksAnEnemyBackInTheBeamAfterAFullInterval()
    {
        Ready(ETURRET.LASER, StrongPlanet);
        Session.Press(UIManager.Instance.normalPlayButton);
        // Lets the round begin, then clears the enemies so only the test's own target is hit.
        TestGame.Run(1.5f);
        EnemySpawnManager.Instance.AllEnemyDisppear(true);
        Transform laser = GameManager.Instance.myPlanet.planetList[0].transform;
        ObjectPoolManager.TryGetNextObject("Enemy", Vector3.zero, Quaternion.identity, out GameObject target);
        EnemyHealth health = target.GetComponent<EnemyHealth>();
        // Enough hp that the target lives through every tick.
        health.SetHp(10000f);
        float Visit()
        {
            float hp = health.hp;
            // Three units along the turret's up axis, then moved three units to the side before
            // the next run.
            target.transform.position = laser.position + laser.up * 3f;
            TestGame.Run(0.15f);
            target.transform.position = laser.position + laser.up * 3f + laser.right * 3f;
            TestGame.Run(0.1f);
            return hp - health.hp;
        }
        // The hit on entering only: 0.15 s is short of a tick (5 a second); back in, the count starts again.
        Assert.Equal(10f, Visit());
        Assert.Equal(10f, Visit());
    }

    [Fact]
    public void ShovePushesBackAndHurts()
    {
        // Infinity: the 220 hp enemy lives through the hit, so the push shows (a 10 hp one dies of the 10).
        Seen seen = Play(ETURRET.SHOVE, 10f, infinity: true);
        Assert.Contains(10f, seen.Hits);
        Assert.InRange(seen.Pushed, 1.3f, 1.5f);
    }

    [Fact]
    public void CrowdControlEmpHoldsEnemiesStillForTwoSeconds()
    {
        // Per enemy, the position it was last at and when it first stood there; longest is the
        // longest time an enemy kept the exact same position.
        var still = new Dictionary<Enemy, (Vector3 at, float since)>();
        float longest = 0f;
        Play(ETURRET.CROWDCONTROL, 8.5f, live =>
        {
            foreach (Enemy e in live)
            {
                // Example: at the same spot since 3.0 s and now 5.0 s gives 2.0.
                if (still.TryGetValue(e, out var s) && s.at == e.transform.position) longest = Math.Max(longest, Time.time - s.since);
                else still[e] = (e.transform.position, Time.time);
            }
        });
        Assert.InRange(longest, 1.9f, 2.1f);
    }

    [Fact]
    public void IceRoadSlowsEnemiesToAFifth()
    {
        float slowest = 1f;
        // Appending slowest carries the minimum across frames and keeps Min from throwing on a
        // frame with no live enemies.
        Play(ETURRET.ICEROAD, 10f, live => slowest = live.Select(e => (float)SlowRatio.GetValue(e)).Append(slowest).Min());
        Assert.Equal(0.2f, slowest);
    }

    [Fact]
    public void GravityPullsEnemiesIntoItsCentre()
    {
        float nearest = float.MaxValue;
        Play(ETURRET.GRAVITY, 7f, live =>
        {
            // Looked up each frame; while no Gravity object exists, no enemy is measured.
            Gravity g = UnityEngine.Object.FindObjectOfType<Gravity>();
            foreach (Enemy e in live.Where(e => g != null && Held(e)))
            {
                nearest = Math.Min(nearest, Vector3.Distance(e.transform.position, g.transform.position));
            }
        });
        Assert.InRange(nearest, 0f, 0.4f);
    }

    [Fact]
    public void FlyTrapSwallowsWithoutDamage()
    {
        Seen seen = Play(ETURRET.FLYTRAP, 6f);
        Assert.Empty(seen.Damage);
        Assert.True(seen.Kills > 0, "no kills");
        Assert.Equal(50 * seen.Kills, seen.Score);
    }

    [Fact]
    public void AllKillKillsEveryEnemyAtOnceAfter25Seconds()
    {
        int onScreen = -1;
        Seen seen = Play(ETURRET.ALLKILL, 26.5f, live =>
        {
            // Taken once, on the first frame an ALLKILL object exists.
            if (onScreen < 0 && UnityEngine.Object.FindObjectOfType<ALLKILL>() != null) onScreen = live.Count;
        });
        Assert.True(onScreen > 10, "on screen " + onScreen);
        // Every enemy on screen at that moment must die within a single frame.
        Assert.Equal(onScreen, seen.MostKillsAtOnce);
        Assert.Equal(50 * seen.Kills, seen.Score);
    }

    [Fact]
    public void AirBombBlowsEnemiesAway()
    {
        Seen seen = Play(ETURRET.AIRBOMB, 16.5f);
        Assert.True(seen.Pushed > 5f, "pushed " + seen.Pushed);
        Assert.Equal(0, seen.Kills);
    }

    [Fact]
    public void MoonOrbitsAndKills()
    {
        // ALLKILL only unlocks play: it does not fire before 25 s.
        Ready(ETURRET.ALLKILL, StrongPlanet, moon: true);
        Transform moon = GameManager.Instance.myPlanet.myMoon.transform;
        float turned = 0f, start = -1f, end = 0f, angle = 0f;
        Seen seen = Watch(UIManager.Instance.normalPlayButton, 8f, live =>
        {
            // Angle in degrees from the origin; the step wraps the change into -180 to 180, e.g.
            // 170 to -170 gives (-340 + 540) % 360 - 180 = 20.
            float now = Mathf.Atan2(moon.position.y, moon.position.x) * Mathf.Rad2Deg;
            if (start < 0f) start = Time.time;
            else turned += (now - angle + 540f) % 360f - 180f;
            angle = now;
            end = Time.time;
        });
        Assert.Equal(new[] { 20 }, seen.Damage.Distinct());
        Assert.True(seen.Kills > 0 && seen.Score == 50 * seen.Kills, "kills " + seen.Kills);
        // One full clockwise turn per second across the watched time.
        Assert.Equal(-360f * (end - start), turned, 1f);
    }

    [Fact]
    public void LevelUpRaisesDamageInTheNextRound()
    {
        // A level 1 planet, so the round ends with the result panel within 20 s.
        Seen first = Play(ETURRET.NORMAL_MULTIPLE, 20f, planet: 1);
        Assert.True(UIManager.Instance.resultObj.activeSelf);
        Session.Press(UIManager.Instance.resultObj.transform.Find("BackButton").GetComponent<Button>());
        PlayerInfo.Instance.LevelUp(ETURRET.NORMAL_MULTIPLE);
        // The back button and level-up come first, so the second round uses the raised level.
        Seen next = Watch(UIManager.Instance.normalPlayButton, 6f);
        Assert.Equal(new[] { 3 }, first.Damage.Distinct());
        Assert.Equal(new[] { 4 }, next.Damage.Distinct());
    }
}
