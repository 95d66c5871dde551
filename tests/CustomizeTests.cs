/*
 * Drives the customize screen through Session and checks that placing, removing and bad commands
 * change the saved turret slots only as expected. Owning is the shared setup, and PreviewTests and
 * RoundTests reuse it. It starts a returning player and buys each requested turret through the
 * billing store, so later Place calls work on owned turrets. Results are read back through the
 * PlayerInfo, GameManager and UIManager singletons. A restart then confirms the slots came back
 * from the save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Billing;
using UnityEngine;
using Xunit;

public class CustomizeTests
{
    /// <summary>
    /// Each Buy succeeds only because its product id is approved first. The id is built from the
    /// lowercase enum name, so LASER gives "turret_laser", the same id PurchaseTests approves.
    /// </summary>
    public static Session Owning(params ETURRET[] turrets)
    {
        TestGame.StartReturning();
        var session = new Session(new StringWriter(), 120f);
        foreach (ETURRET turret in turrets)
        {
            // The approval is set again before every Buy. UnpaidPurchasesGrantNothing shows an
            // approval for one id does not let a different purchase through.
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
        // Slot 0 already holds NORMAL_SINGLE, so this Place leaves it unchanged, as the next
        // assert checks.
        session.Place(ETURRET.LASER, 0);
        Assert.Equal(ETURRET.NORMAL_SINGLE, PlayerInfo.Instance.myData.turrets[0]);
        session.Place(ETURRET.LASER, 3);
        // LASER is already in slot 3, so a second one is refused and slot 5 stays NONE while the
        // unique boss has not been killed.
        session.Place(ETURRET.LASER, 5);

        PlayerInfo info = PlayerInfo.Instance;
        Assert.Equal(ETURRET.NORMAL_SINGLE, info.myData.turrets[0]);
        Assert.Equal(ETURRET.LASER, info.myData.turrets[3]);
        Assert.Equal(ETURRET.NONE, info.myData.turrets[5]);
        // Two turret objects on the planet match the two filled slots, 0 and 3.
        Assert.Equal(2, GameManager.Instance.myPlanet.GetTurretObjectCount());
        // With a turret placed, the play button is enabled. StartTests shows it disabled on a
        // returning player's empty slots.
        Assert.True(UIManager.Instance.normalPlayButton.interactable);
        Assert.False(UIManager.Instance.tutorialObj.activeSelf);

        session.Remove(0);
        Assert.Equal(ETURRET.NONE, info.myData.turrets[0]);
        Assert.Equal(1, GameManager.Instance.myPlanet.GetTurretObjectCount());
        Assert.Empty(Engine.Errors);

        // After the restart, slot 3 survives and the removal of slot 0 persisted, leaving one
        // turret object.
        TestGame.Restart();
        Assert.Equal(ETURRET.LASER, PlayerInfo.Instance.myData.turrets[3]);
        Assert.Equal(1, GameManager.Instance.myPlanet.GetTurretObjectCount());
    }

    /// <summary>
    /// Each command string is split on spaces and handed to Session.Do. Do must throw
    /// ArgumentException whose message starts with the expected text.
    /// </summary>
    [Theory]
    [InlineData("buy FOO", "not a turret: FOO")]
    [InlineData("buy SHOVEATTACK", "no store button sells SHOVEATTACK")]
    [InlineData("package 4", "no package 4")]
    [InlineData("preview NONE", "no preview for NONE")]
    [InlineData("levelup LASER", "levelup takes planet or moon, not LASER")]
    [InlineData("remove 8", "not a slot: 8")]
    [InlineData("place", "an argument is missing after place")]
    public void AWrongArgumentNamesTheMistakeAndChangesNothing(string command, string mistake)
    {
        Session session = Owning(ETURRET.LASER);
        var commands = new List<string>(command.Split(' '));
        int i = 0;
        Assert.StartsWith(mistake, Assert.Throws<ArgumentException>(() => session.Do(commands, ref i)).Message);
        // "levelup LASER" is among the inputs, so LASER staying at level 1 shows the failed
        // command changed nothing.
        Assert.Equal(1, PlayerInfo.Instance.GetMyTurretLevel(ETURRET.LASER));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnownedIsRefusedAndOneOfAKindHoldsUntilTheUniqueBossDies()
    {
        var output = new StringWriter();
        Owning(ETURRET.LASER);
        // This second session writes to output, so its refusal messages can be read. The session
        // Owning returned is not used.
        var session = new Session(output, 10f);
        session.Place(ETURRET.DRILL, 1);
        session.Place(ETURRET.LASER, 2);
        // A second LASER is refused here, so slot 4 stays NONE.
        session.Place(ETURRET.LASER, 4);
        Assert.Contains("DRILL: can't be dragged (not owned)", output.ToString());
        Assert.Equal(ETURRET.NONE, PlayerInfo.Instance.myData.turrets[4]);

        // Saving killUniqueBoss and restarting lifts the one-of-a-kind limit. LASER then fills
        // slot 4 as well, giving two objects, one each in slots 2 and 4.
        PlayerInfo.Instance.myData.killUniqueBoss = true;
        PlayerInfo.Instance.SaveData();
        TestGame.Restart();
        session.Place(ETURRET.LASER, 4);
        Assert.Equal(ETURRET.LASER, PlayerInfo.Instance.myData.turrets[4]);
        Assert.Equal(2, GameManager.Instance.myPlanet.GetTurretObjectCount());
    }
}
