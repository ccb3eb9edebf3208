using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the player's commands and reads the objects of the current scene.</summary>
public static class Play {
    public static void Lines(params string[] lines) {
        foreach (string line in lines) {
            Player.Run(line);
        }
    }

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>From the title to the loaded "Game" scene.</summary>
    public static void NewGame() {
        Player.Start();
        Lines("click New Game", "wait 2");
    }

    public static void Patch(string wire, string from, string to) {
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
        Assert.Same(row.panels[1], row.FindOpenPanel());

        foreach (OrderPanel p in row.panels) {
            p.myState = OrderPanel.PanelState.IN_USE_BY_ORDER;
        }
        Assert.Null(row.FindOpenPanel());
    }
}
