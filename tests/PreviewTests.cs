/*
 * Checks the preview panel PreviewManager opens for one turret. It shows a live turret shooting a
 * preview enemy, a level, and one figure whose label depends on the turret kind. The panel
 * refreshes after an upgrade and closes when a turret is dragged into place. Tests wait through
 * TestGame.Run's stop callback for an effect to appear. They then inspect pooled objects found in
 * ObjectPoolManager's table by pool name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PreviewTests
{
    [Fact]
    public void PreviewShowsTheTurretFiringWithItsFigureAndADragClosesIt()
    {
        Session session = CustomizeTests.Owning(ETURRET.LASER);
        PreviewManager preview = UIManager.Instance.previewManager;
        preview.OnTurret(ETURRET.LASER);
        Assert.True(UIManager.Instance.IsPreviewOn);
        int texts = 0;
        // Waits up to 2 s until the DamageText pool has an active DamageText, which shows the
        // preview turret is hitting.
        TestGame.Run(2f, () => (texts = ObjectPoolManager.Instance.objectPoolTable["DamageText"].GetComponentsInChildren<DamageText>().Length) > 0);
        Assert.True(texts > 0);
        // The preview enemy is hit, yet its hp must still equal maxHp.
        Assert.Equal(preview.previewEnemy.GetComponent<EnemyHealth>().maxHp, preview.previewEnemy.GetComponent<EnemyHealth>().hp);
        // A level-1 LASER shows ATK 10. One level-up then shows 12.
        Assert.Equal(("Lv. 1", "ATK", "10"), (preview.levelText.text, preview.previewInfoBeforeText.text, preview.previewInfoText.text));

        PlayerInfo.Instance.LevelUp(ETURRET.LASER);
        preview.RefreshAfterUpgrade();
        Assert.Equal(("Lv. 2", "12"), (preview.levelText.text, preview.previewInfoText.text));

        // Dragging a turret into a slot must close the preview.
        session.Place(ETURRET.LASER, 0);
        Assert.False(UIManager.Instance.IsPreviewOn);
    }

    /// <summary>
    /// Labels and number formats vary by kind: one decimal for COOLTIME and DURATION, three for
    /// SPEED, and a whole number for ATK.
    /// </summary>
    [Theory]
    [InlineData(ETURRET.AIRBOMB, "COOLTIME", "15.0")]
    [InlineData(ETURRET.FLYTRAP, "SPEED", "1.000")]
    [InlineData(ETURRET.GRAVITY, "DURATION", "4.0")]
    [InlineData(ETURRET.SMITE, "ATK", "100")]
    public void PreviewFigureFollowsTheTurretKind(ETURRET turret, string kind, string figure)
    {
        TestGame.StartReturning();
        PreviewManager preview = UIManager.Instance.previewManager;
        preview.OnTurret(turret);
        Assert.Equal((kind, figure), (preview.previewInfoBeforeText.text, preview.previewInfoText.text));
        Assert.Equal(1f, preview.previewInfoBeforeText.color.a); // myColor's 255: opaque
    }

    [Fact]
    public void RefreshMidShotStartsTheTurretAfresh()
    {
        TestGame.StartReturning();
        PreviewManager preview = UIManager.Instance.previewManager;
        preview.OnTurret(ETURRET.SMITE);
        Smite smite = (Smite)preview.turretList.Find(t => t.myTurretType == ETURRET.SMITE);
        // Waits until SMITE has finished charging. A refresh must then put it back to the charging
        // particle.
        TestGame.Run(3f, () => smite.chargeCompleteParticle.activeSelf);
        preview.RefreshAfterUpgrade();
        Assert.False(smite.chargeCompleteParticle.activeSelf);
        Assert.True(smite.chargeParticle.activeSelf);

        // GuideMultiple's burst of four missiles stops with it: nothing is launched until the next cool time.
        preview.OnTurret(ETURRET.GUIDED_MULTIPLE);
        // Takes every missile in the pool, active or not, so that missiles activated later can be
        // spotted.
        GameObject[] missiles = ObjectPoolManager.Instance.objectPoolTable["ProjectileGuideMulti"].transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        TestGame.Run(3f, () => missiles.Any(m => m.activeSelf));
        preview.RefreshAfterUpgrade();
        var flying = new HashSet<GameObject>(missiles.Where(m => m.activeSelf));
        int launched = 0;
        TestGame.Run(0.5f, () =>
        {
            // A missile counts as launched when it is active in this frame but was not in the
            // previous one. Missiles already flying at the refresh are therefore not counted.
            launched += missiles.Count(m => m.activeSelf && !flying.Contains(m));
            flying = new HashSet<GameObject>(missiles.Where(m => m.activeSelf));
            return false;
        });
        Assert.Equal(0, launched);
    }

    [Fact]
    public void PreviewShortensTheCoolTime()
    {
        TestGame.StartReturning();
        UIManager.Instance.previewManager.OnTurret(ETURRET.CROWDCONTROL);
        // In the preview, CROWDCONTROL's EMP must appear within 1.5 s.
        TestGame.Run(1.5f, () => Object.FindObjectOfType<EMP>() != null);
        Assert.NotNull(Object.FindObjectOfType<EMP>());
    }
}
