/*
 * Drives the game for set times with TestGame.Run and checks that round widgets, customize screen
 * widgets and the audio switches change the way their code does. Each test first sets up its own
 * game state: a first round, a returning player's customize screen, or a plain start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void RoundWidgetsChangeAsTheirCodeSays()
    {
        TestGame.FirstRound();
        TestGame.Run(2f);
        GameManager gm = GameManager.Instance;
        UIManager ui = UIManager.Instance;

        EnemyHealth enemy = ObjectPoolManager.Instance.objectPoolTable["Enemy"].GetComponentsInChildren<EnemyHealth>().First();
        // 4 damage on an enemy with 10 hp leaves 6, so the hp bar fill should read 0.6.
        enemy.HurtDamage(4f);
        TestGame.Run(0.1f);
        Assert.Equal(0.6f, enemy.GetComponentInChildren<EnemyHpCanvas>().hptop.fillAmount, 2);
        DamageText damage = ObjectPoolManager.Instance.objectPoolTable["DamageText"].GetComponentInChildren<DamageText>();
        Assert.Equal("4", damage.GetComponentInChildren<Text>().text);
        // The damage text must have hidden itself within this time.
        TestGame.Run(1.5f);
        Assert.False(damage.gameObject.activeSelf);

        gm.WaveStart();
        TestGame.Run(1f);
        // After WaveStart the wave text reads 2 and the boss bar fill is 2 of 20.
        Assert.Equal(2f / 20f, gm.bossFollowBar.topImage.fillAmount, 3);
        Assert.Equal("2", gm.waveNumText.text);

        gm.myPlanet.Hit();
        Assert.True(ui.bloodScreenObj.activeSelf);
        TestGame.Run(0.5f);
        Assert.False(ui.bloodScreenObj.activeSelf);

        ui.WARNINGOn();
        TestGame.Run(0.35f);
        // Partway through the fade, the alpha must sit strictly between its ends.
        Assert.InRange(ui.warningObj.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);

        gm.AddCoinEffect(Vector3.zero);
        Assert.NotNull(Object.FindObjectOfType<CoinEffect>());
        // The coin effect removes itself within this time.
        TestGame.Run(1.2f);
        Assert.Null(Object.FindObjectOfType<CoinEffect>());

        Transform bg = Object.FindObjectOfType<BackGroundLoop>().obj01;
        float x = bg.localPosition.x;
        TestGame.Run(1f);
        Assert.True(bg.localPosition.x < x);

        Transform walls = gm.wallBox.rightWallTrans;
        // The right wall's local x sits one unit past the screen's right edge in world x, and the
        // wall stays inactive.
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).x + 1f, walls.localPosition.x, 3);
        Assert.False(walls.gameObject.activeSelf);
    }

    [Fact]
    public void CustomizeWidgetsShowCoinsPlanetInfoAndBlink()
    {
        TestGame.StartReturning();
        PlayerInfo.Instance.LevelUpPlanet();
        TestGame.Restart();
        UIManager ui = UIManager.Instance;
        Assert.Equal("700", ui.customizeObj.GetComponentInChildren<Coin>().GetComponentInChildren<Text>().text);
        PlayerInfo.Instance.AddCoin(1000m, true);
        TestGame.Run(0.6f);
        // The coin text uses a thousands separator once the added coins have been applied.
        Assert.Equal("1,700", ui.customizeObj.GetComponentInChildren<Coin>().GetComponentInChildren<Text>().text);
        Assert.Equal("Lv. 2", ui.planetInfoUI.GetComponentsInChildren<Text>()[0].text);
        Assert.Equal("110", ui.planetInfoUI.GetComponentsInChildren<Text>()[1].text);

        Text hint = ui.tutorialObj.GetComponent<Text>();
        TestGame.Run(0.35f);
        Assert.InRange(hint.color.a, 0.31f, 0.99f);
        // The blink changes the text alpha and the outline alpha together.
        Assert.Equal(hint.color.a, ui.tutorialObj.GetComponent<Outline>().effectColor.a, 3);
        TestGame.Run(0.5f);
        Assert.Equal("00:00:00", ui.customizeObj.GetComponentInChildren<RedPackHotTimeIcon>().GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void SoundEffectsAndMusicFollowTheSwitches()
    {
        TestGame.Start();
        AudioSource sfx = AudioManager.Instance.sfxSource;
        AudioManager.Instance.PlaySFX("planet_hit");
        // With sound off, PlaySFX adds no one-shot, so the count stays the same.
        Assert.Equal("planet_hit", sfx.oneShots.Last().name);
        int played = sfx.oneShots.Count;
        PlayerInfo.Instance.SoundOff();
        AudioManager.Instance.PlaySFX("planet_hit");
        Assert.Equal(played, sfx.oneShots.Count);

        BGMManager bgm = BGMManager.Instance;
        bgm.PlayBGM("bgm2");
        Assert.True(bgm.bgmSource.isPlaying);
        // During the one-second cross-fade the old clip plays at a lowered volume; by 0.75 s the
        // new clip has taken over.
        bgm.CrossFadeBGM("chaos", 1f);
        TestGame.Run(0.25f);
        Assert.Equal("bgm2", bgm.bgmSource.clip.name);
        Assert.InRange(bgm.bgmSource.volume, 0.2f, 0.8f);
        TestGame.Run(0.5f);
        Assert.Equal("chaos", bgm.bgmSource.clip.name);
        bgm.masterVolume = 0.5f;
        TestGame.Run(0.5f);
        // A changed master volume reaches the source after a short run.
        Assert.Equal(0.5f, bgm.bgmSource.volume, 3);

        PlayerInfo.Instance.MusicOff();
        TestGame.Run(0.1f);
        Assert.False(bgm.bgmSource.isPlaying);
        bgm.PlayBGM("victory");
        // With music off, even a new PlayBGM call does not start playback.
        Assert.False(bgm.bgmSource.isPlaying);
    }
}
