/*
 * End-to-end checks of the game's jobs, each driving the game with the player's text commands
 * through Play.Lines and then reading objects of the loaded scene by name. Most tests start at the
 * title with Player.Start, or go straight into the Game scene with Play.NewGame. Game-side tests
 * often first trim the call list with Play.OnlyCalls and wire holes with Play.Patch, so a single
 * known call runs. Time passes through "wait" commands, or through Host.Frame loops bounded by a
 * frame count. Sounds are checked by the name of the clip set on an object's AudioSource.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/GAME.md, through the player's scenes and commands.</summary>
public class Jobs {
    /// <summary>
    /// The clip name tells which sound was last set on the named object, such as "success", "fail"
    /// or "clock tick" on GameManager.
    /// </summary>
    static string Clip(string name) => Play.Get<AudioSource>(name).clip.name;

    [Fact]
    public void NewGameFadesToBlackAndTheMusicOutThenLoadsGame() {
        Player.Start();
        // After 1.5 seconds the fade to black is complete and the music is partway down, between
        // 0.2 and 0.3, but the Game scene is not loaded yet. Its OrderManager appears only after
        // another 0.6 seconds.
        Play.Lines("wait 1.1", "click New Game", "wait 1.5");
        Assert.Equal(1, Play.Get<Image>("BlackScreen").color.a);
        Assert.InRange(Play.Get<AudioSource>("Music").volume, 0.2f, 0.3f);
        Assert.Null(Host.Find("OrderManager"));
        Play.Lines("wait 0.6");
        Assert.NotNull(Host.Find("OrderManager"));
    }

    [Fact]
    public void CreditsAndInstructionsToggleAndCloseHidesTheCredits() {
        Player.Start();
        // Credits and Instructions can both be open at once. Close then hides the credits, and a
        // second click on Instructions hides the instructions.
        Play.Lines("click Credits", "click Instructions");
        Assert.NotNull(Host.Find("Credits"));
        Assert.NotNull(Host.Find("Instructions"));
        Play.Lines("click Close", "click Instructions");
        Assert.Null(Host.Find("Credits"));
        Assert.Null(Host.Find("Instructions"));
    }

    [Fact]
    public void APageTurnsWithItsSoundAndHidesASecondLater() {
        Player.Start();
        // Clicking a page plays that page's own sound and shows the next page at once. One second
        // later the clicked page is gone, and no third page has opened.
        Play.Lines("click Instructions", "click Page1");
        Assert.True(Play.Get<AudioSource>("Page1").isPlaying);
        Assert.NotNull(Host.Find("Page2"));
        Play.Lines("wait 1");
        Assert.Null(Host.Find("Page1"));
        Assert.Null(Host.Find("Page3"));
    }

    [Fact]
    public void EscapeQuits() {
        Player.Start();
        Play.Lines("key Escape");
        // The test reads Host.QuitRequested rather than expecting the process to end.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ACallShowsOnAPanelAndItsDotHeadsForTheCallersHole() {
        Play.NewGame();
        // By six seconds the first call sits on Panel1: LINCOLN calls RASPUTIN, the recipient
        // image is fully white, and the Red indicator is clear. The dot carries the recipient's
        // sprite but heads for the caller's hole, starting near x -9.4 to -8.1 on y 0.
        Play.Lines("wait 6");
        Assert.Equal("LINCOLN", Play.Get<Image>("Panel1.Caller").sprite.name);
        Assert.Equal("RASPUTIN", Play.Get<Image>("Panel1.Recipient").sprite.name);
        Assert.Equal(Color.white, Play.Get<Image>("Panel1.Recipient").color);
        Assert.Equal(Color.clear, Play.Get<Image>("Panel1.Red").color);
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        Assert.Equal("RASPUTIN", dot.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Same(Play.Get<Connector_Hole>("Hole.LINCOLN"), dot.destHole);
        Assert.InRange(dot.transform.position.x, -9.4f, -8.1f);
        Assert.Equal(0, dot.transform.position.y);
    }

    [Fact]
    public void AWireEndPlugsIntoAFreeHoleOnlyAndUnplugsWhenPickedUp() {
        Play.NewGame();
        // Pressing a wire end, moving it over a hole and releasing it plugs the end in. It also
        // starts the end's sound and spawns a click burst.
        Play.Lines("press Wire1.a", "move Hole.LINCOLN", "release");
        Wire_End end = Play.Get<Wire_End>("Wire1.a"), other = Play.Get<Wire_End>("Wire2.a");
        Connector_Hole hole = Play.Get<Connector_Hole>("Hole.LINCOLN");
        Assert.Same(end, hole.connectedWireEnd);
        Assert.True(end.GetComponent<AudioSource>().isPlaying);
        ExpandEffect burst = Play.Get<ExpandEffect>("ClickEffect(Clone)");
        // After 0.02 seconds the burst has grown past scale 1 and begun to fade.
        Play.Lines("wait 0.02");
        Assert.True(burst.transform.localScale.x > 1);
        Assert.True(burst.GetComponent<SpriteRenderer>().color.a < 1);

        // A second end dropped on an occupied hole stays unplugged, and the hole keeps the first
        // end.
        Play.Lines("press Wire2.a", "move Hole.LINCOLN", "release");
        Assert.Null(other.curConnectedHole);
        Assert.Same(end, hole.connectedWireEnd);

        Play.Lines("press Wire1.a");
        // The == comparison is used because a destroyed engine object equals null without being a
        // null reference, as in Unity, so Assert.Null would not see it.
        Assert.True(burst == null);
        Assert.Null(hole.connectedWireEnd);
        Assert.Null(end.curConnectedHole);
    }

    [Fact]
    public void ADotFollowsHoleWireHoleAcrossEachPair() {
        Play.NewGame();
        // Only the LINCOLN to RASPUTIN call is kept. It is routed through the RED pair, with
        // SpeedDial held to hasten the dot.
        Play.OnlyCalls(0);
        Play.Patch("Wire1", "Hole.LINCOLN", "Hole.RED.in");
        Play.Patch("Wire2", "Hole.RED.out", "Hole.RASPUTIN");
        Play.Lines("press SpeedDial", "wait 5");
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        var route = new System.Collections.Generic.List<string>();
        // Each new fromHole is recorded once. The loop stops when the dot is destroyed, or after
        // 3600 frames.
        for (int i = 0; i < 3600 && dot != null; i++) {
            if (dot.fromHole != null && route.LastOrDefault() != dot.fromHole.name) {
                route.Add(dot.fromHole.name);
            }
            Host.Frame();
        }
        // The expected route is wire, then across the pair, then wire: LINCOLN to RED.in, RED.in
        // to RED.out, and RED.out to RASPUTIN.
        Assert.Equal(new[] { "Hole.LINCOLN", "Hole.RED.in", "Hole.RED.out", "Hole.RASPUTIN" }, route);
        Assert.Equal("success", Clip("GameManager"));
    }

    [Fact]
    public void ABrokenRouteOrAPulledWireFailsTheCall() {
        Play.NewGame();
        Play.OnlyCalls(0);
        // With only one end plugged, the dot finds a dead end after LINCOLN and the call fails.
        Play.Lines("press Wire1.a", "move Hole.LINCOLN", "release", "press SpeedDial", "wait 5");
        Play.UntilGone(Play.Get<CallDot>("CallDot(Clone)"));
        Assert.Equal("fail", Clip("GameManager"));

        Play.NewGame();
        Play.OnlyCalls(0);
        Play.Patch("Wire1", "Hole.LINCOLN", "Hole.RASPUTIN");
        Play.Lines("press SpeedDial", "wait 5");
        Wire wire = Play.Get<Wire>("Wire1");
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        // The loop runs frames until the dot is on the wire. The "release" then lets go of
        // SpeedDial, and pressing end b pulls the wire out under the dot.
        while (wire.myDot == null) {
            Host.Frame();
        }
        Play.Lines("release", "press Wire1.b", "wait 0.02");
        Assert.True(dot == null);
        Assert.Equal("fail", Clip("GameManager"));
    }

    [Fact]
    public void AResistorCuresTheDistortionOfADotCrossingIt() {
        Play.NewGame();
        Play.OnlyCalls(1);
        Play.Patch("Wire1", "Hole.ROOSEVELT", "Hole.GREEN.in");
        Play.Patch("Wire2", "Hole.GREEN.out", "Hole.STALIN");
        Play.Lines("press SpeedDial", "wait 5");
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        // The collection is held by reference so it can still be read after the dot is destroyed.
        var distortions = dot.distortionStatus;
        Assert.True(distortions[DistortionEnum.GREEN]);
        Play.UntilGone(dot);
        Assert.False(distortions[DistortionEnum.GREEN]);
        // The dot's own AudioSource plays "cure" when the resistor clears the distortion it had.
        Assert.Equal("cure", dot.GetComponent<AudioSource>().clip.name);
        Assert.Equal("success", Clip("GameManager"));
    }

    [Fact]
    public void TheSpeedDialHastensDotsAndTheModifierControlsMarkThem() {
        Play.NewGame();
        Play.Lines("wait 6");
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        // The distance covered in one second is measured without SpeedDial and then with it held.
        // The second must be five times the first, compared to three decimal places.
        float x = dot.transform.position.x;
        Play.Lines("wait 1");
        float slow = dot.transform.position.x - x;
        Play.Lines("press SpeedDial");
        x = dot.transform.position.x;
        Play.Lines("wait 1");
        Assert.Equal(5 * slow, dot.transform.position.x - x, 3);
        // Holding ModifierDial marks the dot with the dial modifier. Pressing ModifierSwitch
        // replaces it with the switch modifier, and a second press removes that too.
        Play.Lines("release", "press ModifierDial");
        Assert.True(dot.hasDialModifier);
        Play.Lines("release", "press ModifierSwitch", "release");
        Assert.False(dot.hasDialModifier);
        Assert.True(dot.hasSwitchModifier);
        Play.Lines("press ModifierSwitch", "release");
        Assert.False(dot.hasSwitchModifier);
    }

    [Fact]
    public void ADeliveredCallSucceedsAndItsPanelTakesTheNextFreeWaitingCall() {
        Play.NewGame();
        // Calls 0 and 3 are kept, so once the first call is delivered, its panel takes the NIXON
        // call, whose Dial indicator shows magenta.
        Play.OnlyCalls(0, 3);
        Play.Patch("Wire1", "Hole.LINCOLN", "Hole.RASPUTIN");
        Play.Lines("press SpeedDial", "wait 5");
        CallDot dot = Play.Get<CallDot>("CallDot(Clone)");
        Play.UntilGone(dot);
        Assert.True(dot.reachedEnd);
        Assert.Equal("success", Clip("GameManager"));
        Color burst = Play.Get<SpriteRenderer>("AppearEffect(Clone)").color;
        // Only the burst's colour channels are compared, green for success. Its alpha is left
        // unchecked.
        Assert.Equal((0f, 1f, 0f), (burst.r, burst.g, burst.b));
        Play.Lines("wait 1");
        Assert.Equal("NIXON", Play.Get<Image>("Panel1.Caller").sprite.name);
        Assert.Equal(Color.magenta, Play.Get<Image>("Panel1.Dial").color);
    }

    [Fact]
    public void FailuresTickTheClockAndTheThirdEndsTheGame() {
        Play.NewGame();
        // With nothing wired, a held SpeedDial makes calls fail quickly. By nine seconds the
        // minute hand has turned to -27.47 degrees with a tick, later the air-raid siren plays
        // over lowered music, and finally the Missile scene loads.
        Play.Lines("press SpeedDial", "wait 9");
        Assert.Equal(-27.47f, Host.Find("MinuteHand").transform.rotation.eulerAngles.z, 3);
        Assert.Equal("clock tick", Clip("GameManager"));
        Play.Lines("wait 10.5");
        Assert.True(Play.Get<AudioSource>("AirRaid").isPlaying);
        Assert.True(Play.Get<AudioSource>("Music").volume < 1);
        Play.Lines("wait 9");
        Assert.NotNull(Host.Find("Missile"));
    }

    [Fact]
    public void WithEveryCallHandledTheScreenFadesAndWinnerLoads() {
        Play.NewGame();
        Play.OnlyCalls(0);
        Play.Patch("Wire1", "Hole.LINCOLN", "Hole.RASPUTIN");
        Play.Lines("press SpeedDial", "wait 5");
        Play.UntilGone(Play.Get<CallDot>("CallDot(Clone)"));
        // After the last call is handled, the screen is black within 1.1 seconds, and the Winner
        // scene's Newspaper appears two seconds later.
        Play.Lines("wait 1.1");
        Assert.Equal(1, Play.Get<Image>("BlackScreen").color.a);
        Assert.Null(Host.Find("Newspaper"));
        Play.Lines("wait 2");
        Assert.NotNull(Host.Find("Newspaper"));
    }

    [Fact]
    public void EndScreensAnimateAndMenuGoesBackToTheTitle() {
        Player.Start();
        // Host.Start loads an end scene directly. After half a second the newspaper has spun to
        // -120 degrees and the missile stands at (-3, 3), and Menu returns to the title's Canvas.
        Host.Start("Winner");
        Play.Lines("wait 0.5");
        Assert.Equal(-120, Host.Find("Newspaper").transform.rotation.eulerAngles.z, 3);
        Play.Lines("click Menu", "wait 2");
        Assert.NotNull(Host.Find("Canvas"));

        Host.Start("Game Over");
        Play.Lines("wait 0.5");
        Vector3 missile = Host.Find("Missile").transform.position;
        Assert.Equal(-3, missile.x, 3);
        Assert.Equal(3, missile.y, 3);
    }
}
