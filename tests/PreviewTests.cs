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
        TestGame.Run(2f, () => (texts = ObjectPoolManager.Instance.objectPoolTable["DamageText"].GetComponentsInChildren<DamageText>().Length) > 0);
        Assert.True(texts > 0);
        Assert.Equal(preview.previewEnemy.GetComponent<EnemyHealth>().maxHp, preview.previewEnemy.GetComponent<EnemyHealth>().hp);
        Assert.Equal(("Lv. 1", "ATK", "10"), (preview.levelText.text, preview.previewInfoBeforeText.text, preview.previewInfoText.text));

        PlayerInfo.Instance.LevelUp(ETURRET.LASER);
        preview.RefreshAfterUpgrade();
        Assert.Equal(("Lv. 2", "12"), (preview.levelText.text, preview.previewInfoText.text));

        session.Place(ETURRET.LASER, 0);
        Assert.False(UIManager.Instance.IsPreviewOn);
    }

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
    public void PreviewShortensTheCoolTime()
    {
        TestGame.StartReturning();
        UIManager.Instance.previewManager.OnTurret(ETURRET.CROWDCONTROL);
        TestGame.Run(1.5f, () => Object.FindObjectOfType<EMP>() != null);
        Assert.NotNull(Object.FindObjectOfType<EMP>());
    }
}
