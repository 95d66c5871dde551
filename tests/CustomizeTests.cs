using System.IO;
using Billing;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
    public static Session Owning(params ETURRET[] turrets)
    {
        TestGame.StartReturning();
        var session = new Session(new StringWriter(), 120f);
        foreach (ETURRET turret in turrets)
        {
            Store.ApproveNextPurchase("turret_" + turret.ToString().ToLower());
            session.Buy(turret, false);
        }
        return session;
    }

    [Fact]
    public void PlaceTwoTurretsAndRemoveOne()
    {
        Session session = Owning(ETURRET.NORMAL_SINGLE, ETURRET.LASER);
        session.Place(ETURRET.NORMAL_SINGLE, 0);
        session.Place(ETURRET.LASER, 3);
        session.Place(ETURRET.LASER, 5);

        PlayerInfo info = PlayerInfo.Instance;
        Assert.Equal(ETURRET.NORMAL_SINGLE, info.myData.turrets[0]);
        Assert.Equal(ETURRET.LASER, info.myData.turrets[3]);
        Assert.Equal(ETURRET.NONE, info.myData.turrets[5]);
        Assert.Equal(2, GameManager.Instance.myPlanet.GetTurretObjectCount());
        Assert.True(UIManager.Instance.normalPlayButton.interactable);
        Assert.False(UIManager.Instance.tutorialObj.activeSelf);

        session.Remove(0);
        Assert.Equal(ETURRET.NONE, info.myData.turrets[0]);
        Assert.Equal(1, GameManager.Instance.myPlanet.GetTurretObjectCount());
        Assert.Empty(Engine.Errors);

        TestGame.Restart();
        Assert.Equal(ETURRET.LASER, PlayerInfo.Instance.myData.turrets[3]);
        Assert.Equal(1, GameManager.Instance.myPlanet.GetTurretObjectCount());
    }

    [Fact]
    public void UnownedIsRefusedAndOneOfAKindHoldsUntilTheUniqueBossDies()
    {
        var output = new StringWriter();
        Owning(ETURRET.LASER);
        var session = new Session(output, 10f);
        session.Place(ETURRET.DRILL, 1);
        session.Place(ETURRET.LASER, 2);
        session.Place(ETURRET.LASER, 4);
        Assert.Contains("DRILL: can't be dragged (not owned)", output.ToString());
        Assert.Equal(ETURRET.NONE, PlayerInfo.Instance.myData.turrets[4]);

        PlayerInfo.Instance.myData.killUniqueBoss = true;
        PlayerInfo.Instance.SaveData();
        TestGame.Restart();
        session.Place(ETURRET.LASER, 4);
        Assert.Equal(ETURRET.LASER, PlayerInfo.Instance.myData.turrets[4]);
        Assert.Equal(2, GameManager.Instance.myPlanet.GetTurretObjectCount());
    }
}
