using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the four scenes in code from the game's scripts, runs the frames and
/// feeds them the mouse and keys from typed commands, one a line (see shared/GAME.md).
/// </summary>
public static class Player {
    static readonly string[] callers = Enum.GetNames(typeof(CallerEnum));
    static readonly string[] recipients = Enum.GetNames(typeof(RecipientEnum));
    static readonly float[] rows = { 4, 2, 0, -2, -4 };

    /// <summary>The current scene's UI buttons: the object that must be active, and what a click calls.</summary>
    static readonly Dictionary<string, (GameObject gate, Action onClick)> buttons = new Dictionary<string, (GameObject, Action)>();
    static GameObject prefabs;

    public static void Main() {
        Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
            Run(line);
        }
    }

    /// <summary>Registers the scenes and loads "Menu".</summary>
    public static void Start() {
        Register("Menu", Menu);
        Register("Game", Game);
        Register("Winner", () => EndScreen("Newspaper").AddComponent<RotateZ>());
        Register("Game Over", () => EndScreen("Missile").AddComponent<MoveUpLeft>());
        Host.Start("Menu");
    }

    public static void Run(string line) {
        string[] parts = line.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        GameObject target = Host.Find(arg);
        switch (parts[0]) {
            case "":
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
                    Console.WriteLine("not a number of seconds: " + arg);
                }
                for (int i = 0; i < Math.Round(seconds * 60) && !Host.QuitRequested; i++) {
                    Host.Frame();
                }
                break;
            case "press":
            case "move":
                if (target == null) {
                    Console.WriteLine("no object named " + arg);
                    break;
                }
                if (parts[0] == "press") {
                    Host.PressMouse(target.transform.position);
                } else {
                    Host.MoveMouse(target.transform.position);
                }
                Host.Frame();
                break;
            case "release":
                Host.ReleaseMouse();
                Host.Frame();
                break;
            case "click":
                if (!buttons.TryGetValue(arg, out var button) || !button.gate.activeInHierarchy) {
                    Console.WriteLine("no button labelled " + arg);
                    break;
                }
                button.onClick();
                Host.Frame();
                break;
            case "key":
                if (!Enum.TryParse(arg, out KeyCode key)) {
                    Console.WriteLine("no key named " + arg);
                    break;
                }
                Host.PressKey(key);
                Host.Frame();
                break;
            case "show":
                foreach (GameObject g in Host.ActiveObjects()) {
                    Console.WriteLine(Describe(g));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
    }

    static string Describe(GameObject g) {
        string text = g.name + " at " + g.transform.position;
        SpriteRenderer r = g.GetComponent<SpriteRenderer>();
        Image img = g.GetComponent<Image>();
        AudioSource aud = g.GetComponent<AudioSource>();
        if (r != null) {
            text += " sprite " + r.sprite?.name + " " + r.color;
        }
        if (img != null) {
            text += " image " + img.sprite?.name + " " + img.color;
        }
        if (aud != null && aud.isPlaying) {
            text += " playing " + aud.clip?.name;
        }
        return text;
    }

    static void Register(string sceneName, Action build) {
        Host.Register(sceneName, () => {
            buttons.Clear();
            Console.WriteLine("Scene: " + sceneName);
            build();
        });
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged") {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        if (parent != null) {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    static Sprite Spr(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static SpriteRenderer Look(GameObject g, string sprite) {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = Spr(sprite);
        return r;
    }

    static AudioSource Sound(GameObject g, string clip) {
        AudioSource a = g.AddComponent<AudioSource>();
        a.clip = Clip(clip);
        return a;
    }

    static void Menu() {
        var buttonMan = Make("ButtonManager").AddComponent<ButtonManager>();
        var fade = Make("FadeInOut").AddComponent<FadeInOut>();
        fade.blackSpr = Make("BlackScreen").AddComponent<Image>();
        fade.aud = Sound(Make("Music"), "music");
        fade.aud.Play();
        GameObject canvas = Make("Canvas");
        var credits = canvas.AddComponent<Credits>();
        credits.credits = Make("Credits", 0, 0, canvas);
        credits.credits.SetActive(false);
        var creditsOff = credits.credits.AddComponent<CreditsOff>();
        creditsOff.credits = credits.credits;
        credits.instructions = Make("Instructions", 0, 0, canvas);
        credits.instructions.SetActive(false);
        GameObject next = null;
        for (int i = 3; i >= 1; i--) {
            GameObject page = Make("Page" + i, 0, 0, credits.instructions);
            page.SetActive(i == 1);
            Sound(page, "page turn");
            var turn = page.AddComponent<PageTurn>();
            turn.next = next;
            buttons[page.name] = (page, () => turn.MyMouseDown(0));
            next = page;
        }
        buttons["New Game"] = (canvas, () => {
            fade.FadeInBlackScreen();
            fade.FadeMusicOut();
            buttonMan.NewGameBtn("Game");
        });
        buttons["Credits"] = (canvas, () => credits.ToggleCredits("Credits"));
        buttons["Instructions"] = (canvas, credits.ToggleInstructions);
        buttons["Close"] = (credits.credits, () => creditsOff.HideCredits("Credits"));
    }

    /// <summary>A "ButtonManager" with its "Menu" button, and the object that the screen shows.</summary>
    static GameObject EndScreen(string shownName) {
        var buttonMan = Make("ButtonManager").AddComponent<ButtonManager>();
        buttons["Menu"] = (buttonMan.gameObject, () => buttonMan.NewGameBtn("Menu"));
        GameObject shown = Make(shownName);
        Look(shown, shownName);
        return shown;
    }

    static void Game() {
        prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        GameObject gm = Make("GameManager", tag: "GameController");
        var game = gm.AddComponent<GameManager>();
        Sound(gm, "success");
        game.successClip = Clip("success");
        game.failClip = Clip("fail");
        game.clockTick = Clip("clock tick");
        game.minuteHand = Make("MinuteHand", 7.89f, -4.28f, gm);
        game.blackScreenImg = Make("BlackScreen", 0, 0, gm).AddComponent<Image>();
        game.musicPlayer = Sound(Make("Music", 0, 0, gm), "music");
        game.musicPlayer.Play();
        game.airRaidPlayer = Sound(Make("AirRaid", 0, 0, gm), "air raid");
        game.clockEffect = Effect("ClockEffect");
        game.clockEffectHand = Effect("ClockEffectHand");
        game.maxHP = 3;

        GameObject om = Make("OrderManager", tag: "OrderManager");
        var orders = om.AddComponent<OrderManager>();
        Sound(om, "ring");
        orders.orderInterval = 5;
        orders.dotSpawner = game.dotSpawner = Make("DotSpawner").AddComponent<DotSpawner>();
        orders.orderRow = Make("OrderRow").AddComponent<OrderRow>();
        orders.orderRow.panels = new OrderPanel[3];
        for (int i = 0; i < 3; i++) {
            GameObject p = Make("Panel" + (i + 1), -4 + 4 * i, 7, orders.orderRow.gameObject);
            p.AddComponent<RectTransform>();
            p.AddComponent<Animator>();
            var panel = orders.orderRow.panels[i] = p.AddComponent<OrderPanel>();
            panel.callerSprites = callers.Select(Spr).ToArray();
            panel.recipSprites = recipients.Select(Spr).ToArray();
            Image Img(string part) => Make(p.name + "." + part, p.transform.position.x, 7, p).AddComponent<Image>();
            panel.callerImg = Img("Caller");
            panel.recipImg = Img("Recipient");
            panel.redImg = Img("Red");
            panel.greenImg = Img("Green");
            panel.blueImg = Img("Blue");
            panel.blackImg = Img("Black");
            panel.dialModImg = Img("Dial");
            panel.switchModImg = Img("Switch");
        }

        GameObject dot = Make("CallDot", 0, 0, prefabs, "CallDot");
        Look(dot, "dot");
        Sound(dot, "pop");
        dot.AddComponent<Collider2D>();
        var cd = dot.AddComponent<CallDot>();
        cd.speed = 5;
        cd.leftLoadingSpeed = 1;
        cd.popAud = Clip("pop");
        cd.cureAud = Clip("cure");
        cd.dotSprites = recipients.Select(Spr).ToArray();
        cd.appearEffectPrefab = Effect("AppearEffect");
        SpriteRenderer Indicator(string field) => Look(Make(field, 0, 0, dot), field);
        cd.redIndicatorRenderer = Indicator("redIndicatorRenderer");
        cd.greenIndicatorRenderer = Indicator("greenIndicatorRenderer");
        cd.blueIndicatorRenderer = Indicator("blueIndicatorRenderer");
        cd.blackIndicatorRenderer = Indicator("blackIndicatorRenderer");
        cd.cyanIndicatorRenderer = Indicator("cyanIndicatorRenderer");
        cd.magentaIndicatorRenderer = Indicator("magentaIndicatorRenderer");
        cd.cyanIndicator = Indicator("cyanIndicator").gameObject;
        cd.magentaIndicator = Indicator("magentaIndicator").gameObject;
        orders.dotSpawner.callDotPrefab = dot;

        for (int i = 0; i < 5; i++) {
            Make("Spawn." + callers[i], -9.5f, rows[i]);
            Hole("Hole." + callers[i], -8, rows[i]);
        }
        // DotSpawner.Start takes its arrays in this order.
        string[] spawnOrder = { "REAGAN", "LINCOLN", "JFK", "NIXON", "ROOSEVELT" };
        orders.dotSpawner.spawnTFs = spawnOrder.Select(c => Host.Find("Spawn." + c).transform).ToArray();
        orders.dotSpawner.initHoles = spawnOrder.Select(c => Host.Find("Hole." + c).GetComponent<Connector_Hole>()).ToArray();

        foreach (var (d, x, y) in new[] { ("RED", -4f, -6f), ("GREEN", 1f, -6f), ("BLUE", -4f, -8f), ("BLACK", 1f, -8f) }) {
            Pair(Hole("Hole." + d + ".in", x, y), Hole("Hole." + d + ".out", x + 2, y));
            GameObject r = Make("Resistor." + d, x + 1, y, tag: "Resistor");
            r.AddComponent<Collider2D>();
            var res = r.AddComponent<Resistor>();
            res.distCureType = Enum.Parse<DistortionEnum>(d);
            res.myIcon = Look(r, "resistor");
        }

        orders.dests = new List<DotDest>();
        for (int i = 0; i < 5; i++) {
            string name = recipients[i];
            Pair(Hole("Hole." + name, 5, rows[i]), Hole("Hole." + name + ".end", 7, rows[i]));
            GameObject dest = Make("Dest." + name, 8.5f, rows[i], tag: "DotDest");
            dest.AddComponent<Collider2D>();
            var dotDest = dest.AddComponent<DotDest>();
            dotDest.recipientHere = (RecipientEnum)i;
            orders.dests.Add(dotDest);
            GameObject end = Make("EndDetector." + name, 6, rows[i], tag: "EndDetector");
            end.AddComponent<Collider2D>();
            end.AddComponent<EndDetector>().dotDest = dotDest;
        }

        GameObject click = Effect("ClickEffect");
        for (int n = 1; n <= 6; n++) {
            GameObject w = Make("Wire" + n, -8.5f + 3 * (n - 1), -10);
            w.AddComponent<LineRenderer>();
            var wire = w.AddComponent<Wire>();
            Wire_End End(string side, float x) {
                GameObject e = Make(w.name + "." + side, x, -10, w);
                e.AddComponent<Collider2D>();
                Sound(e, "click");
                var we = e.AddComponent<Wire_End>();
                we.clickEffectPrefab = click;
                we.myWire = wire;
                return we;
            }
            wire.end1 = End("a", w.transform.position.x - 0.5f);
            wire.end2 = End("b", w.transform.position.x + 0.5f);
            wire.end1.otherEnd = wire.end2;
            wire.end2.otherEnd = wire.end1;
        }

        GameObject speed = Control("SpeedDial", 4, "SpeedDial");
        var speedDial = speed.AddComponent<SpeedDial>();
        speedDial.leftSpr = speed.GetComponent<SpriteRenderer>().sprite;
        speedDial.rightSpr = Spr("SpeedDial.right");
        GameObject modDial = Control("ModifierDial", 6);
        var modifierDial = modDial.AddComponent<ModifierDial>();
        modifierDial.upSpr = modDial.GetComponent<SpriteRenderer>().sprite;
        modifierDial.downSpr = Spr("ModifierDial.down");
        Control("ModifierSwitch", 8).AddComponent<ModifierSwitch>();
        Make("ButtonManager").AddComponent<ButtonManager>();
    }

    /// <summary>A prefab: an ExpandEffect burst, kept out of play under the inactive holder.</summary>
    static GameObject Effect(string name) {
        GameObject e = Make(name, 0, 0, prefabs);
        Look(e, name);
        e.AddComponent<ExpandEffect>();
        return e;
    }

    static Connector_Hole Hole(string name, float x, float y) {
        GameObject h = Make(name, x, y, tag: "Connector_Hole");
        h.AddComponent<Collider2D>();
        return h.AddComponent<Connector_Hole>();
    }

    static void Pair(Connector_Hole a, Connector_Hole b) {
        a.myPairedHole = b;
        b.myPairedHole = a;
    }

    static GameObject Control(string name, float x, string tag = "Untagged") {
        GameObject c = Make(name, x, -7, tag: tag);
        Look(c, name);
        Sound(c, name);
        c.AddComponent<Collider2D>();
        return c;
    }
}
