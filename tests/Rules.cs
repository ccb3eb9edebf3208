/*
 * Helpers and single-rule tests for the game's logic. Play turns test steps into player commands
 * and fetches components by object name; its NewGame, OnlyCalls, Patch and UntilGone build the
 * usual setup for a game test. The rule tests then set state directly (panel states, occupancy
 * maps, dot flags and positions) and run one Host.Frame or call a method. That way each test
 * checks one routing, delivery, placing or lives rule on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the player's commands and reads the objects of the current scene.</summary>
public static class Play {
    public static void Lines(params string[] lines) {
        foreach (string line in lines) {
            // Lines run strictly in order, so a "wait" advances game time before the next command
            // runs.
            Player.Run(line);
        }
    }

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>From the title to the loaded "Game" scene.</summary>
    public static void NewGame() {
        Player.Start();
        Lines("click New Game", "wait 2");
    }

    /// <summary>Keeps only these of the game's calls, in their order.</summary>
    public static void OnlyCalls(params int[] keep) {
        List<Order> orders = Get<OrderManager>("OrderManager").orders;
        // ToList evaluates the picks before Clear empties the list, so the indices refer to the
        // original order. For example, OnlyCalls(0, 3) on [a, b, c, d] leaves [a, d].
        List<Order> kept = keep.Select(i => orders[i]).ToList();
        orders.Clear();
        orders.AddRange(kept);
    }

    /// <summary>Runs frames until the object is destroyed, at most a minute of game time.</summary>
    public static void UntilGone(Object obj) {
        // The loop ends as soon as the engine reports the object destroyed, or after 3600 frames.
        for (int i = 0; i < 3600 && obj != null; i++) {
            Host.Frame();
        }
    }

    public static void Patch(string wire, string from, string to) {
        // Plugs end a into the first hole and end b into the second, each by press, move and
        // release.
        Lines("press " + wire + ".a", "move " + from, "release", "press " + wire + ".b", "move " + to, "release");
    }
}

public class RoutingRules {
    [Fact]
    public void GetNextHoleCrossesPairsFollowsWiresAndNeverGoesBack() {
        Play.NewGame();
        Play.Patch("Wire1", "Hole.LINCOLN", "Hole.RED.in");
        Connector_Hole lincoln = Play.Get<Connector_Hole>("Hole.LINCOLN"), redIn = Play.Get<Connector_Hole>("Hole.RED.in");
        Connector_Hole redOut = Play.Get<Connector_Hole>("Hole.RED.out"), jfk = Play.Get<Connector_Hole>("Hole.JFK");

        // GetNextHole takes the current hole and the one before it. From LINCOLN with no previous
        // hole it follows the wire to RED.in, and from RED.in coming off the wire it crosses the
        // pair to RED.out. Coming from RED.out, it takes the wire back to LINCOLN. It gives null
        // when the only way on is back, or when the hole is unwired, as JFK is.
        Assert.Same(redIn, lincoln.GetNextHole(lincoln, null));
        Assert.Same(redOut, redIn.GetNextHole(redIn, lincoln));
        Assert.Same(lincoln, redIn.GetNextHole(redIn, redOut));
        Assert.Null(lincoln.GetNextHole(lincoln, redIn));
        Assert.Null(jfk.GetNextHole(jfk, null));
    }

    [Fact]
    public void FindOpenPanelSkipsPanelsInUseAndGivesNullWhenNoneIsFree() {
        Play.NewGame();
        OrderRow row = Play.Get<OrderRow>("OrderRow");
        row.panels[0].myState = OrderPanel.PanelState.IN_USE_BY_ORDER;
        row.panels[1].myState = OrderPanel.PanelState.ORDER_COMPLETED;
        // A panel marked ORDER_COMPLETED counts as open, while one IN_USE_BY_ORDER is skipped.
        Assert.Same(row.panels[1], row.FindOpenPanel());

        foreach (OrderPanel p in row.panels) {
            p.myState = OrderPanel.PanelState.IN_USE_BY_ORDER;
        }
        Assert.Null(row.FindOpenPanel());
    }
}

public class DeliveryRules {
    /// <summary>The first call, LINCOLN to RASPUTIN, wants no distortion and no modifier.</summary>
    static CallDot FirstDot() {
        Play.NewGame();
        Play.OnlyCalls(0);
        Play.Lines("wait 5.1");
        return Play.Get<CallDot>("CallDot(Clone)");
    }

    [Theory]
    [InlineData("Dest.STALIN", false, false, false)]
    [InlineData("Dest.RASPUTIN", true, false, false)]
    [InlineData("Dest.RASPUTIN", false, true, false)]
    [InlineData("Dest.RASPUTIN", false, false, true)]
    public void AWrongRecipientADistortionLeftOrAMissingOrExtraModifierFails(string dest, bool distortionLeft, bool destWantsDial, bool dotHasSwitch) {
        // Each row breaks one condition of the first call's correct delivery: a wrong recipient, a
        // leftover BLUE distortion, a wanted dial modifier the dot lacks, or an unwanted switch
        // modifier. The dot is moved onto the destination and one frame runs.
        CallDot dot = FirstDot();
        dot.distortionStatus[DistortionEnum.BLUE] = distortionLeft;
        Play.Get<DotDest>(dest).wantsDialMod = destWantsDial;
        dot.hasSwitchModifier = dotHasSwitch;
        dot.transform.position = Host.Find(dest).transform.position;
        Host.Frame();
        Assert.True(dot == null);
        Assert.Equal("fail", Play.Get<AudioSource>("GameManager").clip.name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AResistorClearsItsDistortionWhetherOrNotTheDotHadIt(bool had) {
        CallDot dot = FirstDot();
        dot.distortionStatus[DistortionEnum.RED] = had;
        // Putting the dot on the RED resistor clears RED either way. The dot plays "cure" if it
        // had the distortion and "pop" if not.
        dot.transform.position = Host.Find("Resistor.RED").transform.position;
        Host.Frame();
        Assert.False(dot.distortionStatus[DistortionEnum.RED]);
        Assert.Equal(had ? "cure" : "pop", dot.GetComponent<AudioSource>().clip.name);
    }
}

public class PlacingRules {
    [Fact]
    public void ABusyCallWaitsWhileALaterOneIsPlacedAndNothingIsPlacedWithoutAFreePanel() {
        Play.NewGame();
        OrderManager man = Play.Get<OrderManager>("OrderManager");
        man.orders.Clear();
        // LINCOLN as caller and LENIN as recipient are marked busy, so of the three waiting calls
        // only JFK to PUTIN can be placed. One frame places it and marks JFK busy, and the two
        // blocked calls stay, leaving none available.
        man.callersOccupied[CallerEnum.LINCOLN] = true;
        man.recipsOccupied[RecipientEnum.LENIN] = true;
        man.waitingOrders.Add(new Order(CallerEnum.LINCOLN, RecipientEnum.STALIN, false, false, false, false, false, false));
        man.waitingOrders.Add(new Order(CallerEnum.NIXON, RecipientEnum.LENIN, false, false, false, false, false, false));
        man.waitingOrders.Add(new Order(CallerEnum.JFK, RecipientEnum.PUTIN, false, false, false, false, false, false));
        Host.Frame();
        Assert.Equal(2, man.waitingOrders.Count);
        Assert.True(man.callersOccupied[CallerEnum.JFK]);
        Assert.False(man.WaitingOrderAvailable());

        // REAGAN to GORBACHEV is free, but with every panel in use the frame places nothing and
        // leaves GORBACHEV unmarked.
        man.waitingOrders.Add(new Order(CallerEnum.REAGAN, RecipientEnum.GORBACHEV, false, false, false, false, false, false));
        Assert.True(man.WaitingOrderAvailable());
        foreach (OrderPanel p in man.orderRow.panels) {
            p.myState = OrderPanel.PanelState.IN_USE_BY_ORDER;
        }
        Host.Frame();
        Assert.Equal(3, man.waitingOrders.Count);
        Assert.False(man.recipsOccupied[RecipientEnum.GORBACHEV]);

        // Given a panel directly, PlaceNextWaitingOrder takes the first placeable call, REAGAN,
        // and keeps LINCOLN and NIXON in their order.
        man.PlaceNextWaitingOrder(man.orderRow.panels[0]);
        Assert.Equal(new[] { CallerEnum.LINCOLN, CallerEnum.NIXON }, man.waitingOrders.Select(o => o.caller));
        Assert.Equal(CallerEnum.REAGAN, man.orderRow.panels[0].myOrder.caller);
    }

    [Fact]
    public void ACallPlacedOnAPanelWhileItIsBeingClearedKeepsItInUse() {
        Play.NewGame();
        OrderManager man = Play.Get<OrderManager>("OrderManager");
        man.orders.Clear();
        OrderPanel panel = man.orderRow.panels[0];
        // The panel is cleared over time. A call that arrives during clearing must leave the panel
        // IN_USE_BY_ORDER after the clearing ends.
        panel.ClearPanel();
        Play.Lines("wait 1");
        man.waitingOrders.Add(new Order(CallerEnum.JFK, RecipientEnum.PUTIN, false, false, false, false, false, false));
        Play.Lines("wait 1");
        Assert.Equal(OrderPanel.PanelState.IN_USE_BY_ORDER, panel.myState);
    }
}

public class LivesRules {
    [Fact]
    public void OnceTheLivesAreGoneAWinNoLongerTriggersAndFurtherFailuresDoNotEndTheGameAgain() {
        Play.NewGame();
        GameManager game = Play.Get<GameManager>("GameManager");
        var log = new System.IO.StringWriter();
        System.IO.TextWriter stdout = System.Console.Out;
        // Console output is captured so the test can count the game-over message, then restored
        // before the asserts.
        System.Console.SetOut(log);
        // Four hits run past the lives, and the Victory that follows must not load the Winner
        // scene. The message must appear only once, and the Missile scene still loads.
        for (int i = 0; i < 4; i++) {
            game.TakeDamage();
        }
        game.Victory();
        Play.Lines("wait 10");
        System.Console.SetOut(stdout);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "Nuclear armageddon!"));
        Assert.NotNull(Host.Find("Missile"));
    }
}
