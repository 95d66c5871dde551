// The start: does the host's part (what Unity and the scene files would do), plays the player's taps given as
// arguments through the game's own entry points and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Main runs the game with no window. It parses the options, builds the scenes, plays any round
/// that starts at once, then runs each command in turn.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each Engine.Step advances one 30 fps frame, so two seconds are 60 steps.
    /// </summary>
    public const float Frame = 1f / 30f;

    /// <summary>
    /// Exits with 0 when every command ran, and with 1 on an unknown command or a bad argument.
    /// </summary>
    public static int Main(string[] args)
    {
        var commands = new List<string>();
        float seconds = 600f;
        // Logging starts off here, so a --log anywhere in the arguments turns it on.
        Debug.unityLogger.logEnabled = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data":
                    // Options that take a value read the next argument through ++i, so the main
                    // loop moves past the value.
                    Application.persistentDataPath = args[++i];
                    break;
                case "--seed":
                    // The seed is set before the scenes are built, so the build and every round
                    // draw from the same sequence of random numbers.
                    UnityEngine.Random.InitState(int.Parse(args[++i]));
                    break;
                case "--seconds":
                    // The invariant culture reads "2.5" the same way whatever the machine's locale
                    // is.
                    seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                case "--log":
                    Debug.unityLogger.logEnabled = true;
                    break;
                case "--help":
                    Console.WriteLine("usage: example [--data DIR] [--seed N] [--seconds N] [--log] [command ...] (see README)");
                    return 0;
                default:
                    commands.Add(args[i]);
                    break;
            }
        }
        Start();
        var game = new Session(Console.Out, seconds);
        game.ShowStart();
        // The game can already be running when the first-play intro starts a round. That round is
        // played out before the customize screen is shown.
        if (GameManager.Instance.isGameStart)
        {
            game.PlayRound();
        }
        game.ShowCustomize();
        for (int i = 0; i < commands.Count; i++)
        {
            try
            {
                // Do moves i past the arguments of the command it consumes, and the for loop then
                // steps to the next command. For example, "place DRILL 3" uses three entries.
                if (!game.Do(commands, ref i))
                {
                    Console.WriteLine("unknown command: " + commands[i]);
                    return 1;
                }
            }
            catch (ArgumentException mistake)
            {
                // Only ArgumentException becomes a printed message with exit code 1. Any other
                // exception still ends the run.
                Console.WriteLine(mistake.Message);
                return 1;
            }
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Registers the scenes, loads scene 0 and runs frames until scene 1 stands.</summary>
    public static void Start()
    {
        // The scenes must be registered before scene 0 is loaded.
        MainScene.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // Runs frames for at most one second of game time. It stops as soon as scene 1's UIManager
        // exists and more than three frames have passed.
        Engine.Run(1f, Frame, () => UIManager.Instance != null && Engine.frameCount > 3);
    }
}

/// <summary>What the player sees and does, frame by frame.</summary>
public class Session
{
    readonly System.IO.TextWriter output;
    /// <summary>
    /// This is the longest a single round may run, in seconds of Time.time, before PlayRound
    /// reports that the time is up.
    /// </summary>
    readonly float seconds;

    public Session(System.IO.TextWriter output, float seconds)
    {
        this.output = output;
        this.seconds = seconds;
    }

    PlayerInfo Info
    {
        get { return PlayerInfo.Instance; }
    }

    public void ShowStart()
    {
        output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
            + " | coins " + Info.myData.coin + " | planet level " + Info.myData.planet_Level + " | moon " + Info.myData.moon_IsHave
            + " | sound " + (Info.myData.isSoundOn ? "on" : "off") + " | music " + (Info.myData.isMusicOn ? "on" : "off")
            + " | signed in " + Social.localUser.authenticated);
        // The intro is given up to five seconds to start the round. Main then checks isGameStart
        // to decide whether to play it.
        if (UIManager.Instance.firstPlayObj.activeSelf)
        {
            output.WriteLine("first play: the unique boss intro plays");
            Engine.Run(5f, Program.Frame, () => GameManager.Instance.isGameStart);
        }
    }

    /// <summary>Runs the round until the result screen opens or the time runs out, a line per wave.</summary>
    public void PlayRound()
    {
        UIManager ui = UIManager.Instance;
        // Starting at wave 0 makes the first wave the game reports print a line.
        int wave = 0;
        // Hits are noticed by comparing the planet's HP text each frame, so any change in that
        // text prints one line.
        string hp = GameManager.Instance.myPlanet.myHpText.text;
        float end = Time.time + seconds;
        while (!ui.resultObj.activeSelf && !ui.firstClearTextObj.activeSelf && Time.time < end)
        {
            if (GameManager.Instance.WaveNum != wave)
            {
                wave = GameManager.Instance.WaveNum;
                output.WriteLine("wave " + wave + " | " + RoundLine());
            }
            if (GameManager.Instance.myPlanet.myHpText.text != hp)
            {
                hp = GameManager.Instance.myPlanet.myHpText.text;
                output.WriteLine("  hit at " + UIManager.Instance.mainGameTimeText.text + ": planet HP " + hp);
            }
            Engine.Step(Program.Frame);
        }
        // The first clear is checked before the result, so it is the one reported if both screens
        // are showing.
        if (ui.firstClearTextObj.activeSelf)
        {
            output.WriteLine("first clear: " + ui.firstClearTextObj.GetComponent<UnityEngine.UI.Text>().text + " | " + RoundLine());
        }
        else if (ui.resultObj.activeSelf)
        {
            output.WriteLine("result: " + ui.resultTitleText.text + " | score " + ui.resultScoreText.text + " (" + ui.resultScoreRankText.text
                + ") | wave " + ui.resultWaveText.text + " (" + ui.resultWaveRankText.text + ") | " + RoundLine());
        }
        else
        {
            output.WriteLine("time up | " + RoundLine());
        }
    }

    string RoundLine()
    {
        return "time " + UIManager.Instance.mainGameTimeText.text + " | score " + (int)Info.score + " | coins " + Info.targetCoin
            + " | planet HP " + GameManager.Instance.myPlanet.myHpText.text;
    }

    /// <summary>Runs the command at commands[i] (and its arguments); false when it is not one, ArgumentException
    /// naming the mistake when an argument is wrong.</summary>
    public bool Do(List<string> commands, ref int i)
    {
        // Each case takes its arguments through Next, which throws ArgumentException when one is
        // missing.
        switch (commands[i])
        {
            case "buy":
                Buy(Turret(Next(commands, ref i)), false);
                return true;
            case "upgrade":
                Buy(Turret(Next(commands, ref i)), true);
                return true;
            case "package":
                Package(Next(commands, ref i));
                return true;
            case "place":
                ETURRET turret = Turret(Next(commands, ref i));
                Place(turret, Slot(Next(commands, ref i)));
                return true;
            case "remove":
                Remove(Slot(Next(commands, ref i)));
                return true;
            case "play":
            case "infinity":
                Play(commands[i] == "play" ? UIManager.Instance.normalPlayButton : UIManager.Instance.infinityPlayButton);
                return true;
            case "preview":
                Preview(Turret(Next(commands, ref i)));
                return true;
            case "pause":
                Pause();
                return true;
            case "auto":
                Auto();
                return true;
            case "sound":
            case "music":
                // Any word other than "on" switches the sound or music off.
                Switch(commands[i], Next(commands, ref i) == "on");
                return true;
            case "levelup":
                LevelUp(Next(commands, ref i));
                return true;
            case "buymoon":
                Info.BuyMoon();
                GameManager.Instance.myPlanet.RefreshMoon();
                output.WriteLine("moon: owned " + Info.myData.moon_IsHave + " | damage " + GameManager.Instance.myPlanet.myMoon.attack.damage);
                return true;
            case "back":
                // The back button on the first-clear screen is used when that screen is showing.
                // Otherwise the result screen's back button is pressed.
                GameObject screen = UIManager.Instance.firstClearTextObj.activeSelf ? UIManager.Instance.firstClearTextObj : UIManager.Instance.resultObj;
                Press(screen.transform.Find("BackButton").GetComponent<UnityEngine.UI.Button>());
                ShowCustomize();
                return true;
            default:
                return false;
        }
    }

    static string Next(List<string> commands, ref int i)
    {
        // When the command is the last entry, nothing follows to read, so the missing argument is
        // reported instead.
        if (i + 1 >= commands.Count)
        {
            throw new ArgumentException("an argument is missing after " + commands[i] + " (see README)");
        }
        return commands[++i];
    }

    static ETURRET Turret(string name)
    {
        ETURRET turret;
        // TryParse ignores case and also accepts numbers, so "drill" gives DRILL. A number that
        // names no kind, such as 999, parses but fails IsDefined and is rejected.
        if (!Enum.TryParse(name, true, out turret) || !Enum.IsDefined(typeof(ETURRET), turret))
        {
            throw new ArgumentException("not a turret: " + name + " (an ETURRET name such as NORMAL_SINGLE)");
        }
        return turret;
    }

    static int Slot(string text)
    {
        int slot;
        // Slots run from 0 to 7. The text must be a plain integer in that range.
        if (!int.TryParse(text, out slot) || slot < 0 || slot > 7)
        {
            throw new ArgumentException("not a slot: " + text + " (0 to 7)");
        }
        return slot;
    }

    static T Find<T>(Func<T, bool> match) where T : Component
    {
        // The search includes inactive objects under the UIManager's canvas, such as the hidden
        // store and customize screens, and returns the first match in hierarchy order.
        foreach (T c in UIManager.Instance.GetComponentsInChildren<T>(true))
        {
            if (match(c))
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>Presses a turret's Get (or upgrade) button in the store and prints the store's answer.</summary>
    public void Buy(ETURRET turret, bool upgrade)
    {
        // Only the per-turret helpers carry isUpgrade, so the package helpers are never picked
        // here.
        InAppBuyHelper helper = Find<InAppBuyHelper>(h => h.isUpgrade && h.myTurretType == turret);
        if (helper == null)
        {
            throw new ArgumentException("no store button sells " + turret);
        }
        int level = Info.GetMyTurretLevel(turret);
        bool had = Info.GetMyTurretHave(turret);
        if (upgrade)
        {
            helper.UpgradeTurret();
        }
        else
        {
            helper.GetTurret();
        }
        // Payment is judged by the store's effect: a changed level for an upgrade, or a change in
        // ownership for a purchase.
        bool paid = upgrade ? Info.GetMyTurretLevel(turret) != level : Info.GetMyTurretHave(turret) != had;
        output.WriteLine((upgrade ? "upgrade " : "buy ") + turret + ": " + (paid ? "paid" : "not paid, nothing granted")
            + " | owned " + Info.GetMyTurretHave(turret) + " | level " + Info.GetMyTurretLevel(turret));
    }

    void Package(string name)
    {
        // The name 2 becomes the object PackageLevel2 and the public method BuyPackageLevel2,
        // which is called with no arguments.
        InAppBuyHelper helper = Find<InAppBuyHelper>(h => h.name == "PackageLevel" + name);
        if (helper == null)
        {
            throw new ArgumentException("no package " + name + " (2, 3 or 2_5)");
        }
        string before = Texts(helper);
        typeof(InAppBuyHelper).GetMethod("BuyPackageLevel" + name).Invoke(helper, null);
        // A package counts as paid when any row's text changed after the purchase.
        output.WriteLine("package " + name + ": " + (Texts(helper) != before ? "paid" : "not paid, nothing granted") + " | " + Texts(helper));
    }

    /// <summary>The package's rows as the screen shows them: "Get" or "Lv. n > Lv. n+5".</summary>
    static string Texts(InAppBuyHelper helper)
    {
        var rows = new List<string>();
        foreach (Transform row in helper.transform)
        {
            // Each child of the helper is a row built by MainScene.Rows, found through its Get,
            // Level and Next children.
            bool get = row.Find("Get").gameObject.activeSelf;
            rows.Add(row.name + " " + (get ? "Get" : row.Find("Level").GetComponent<UnityEngine.UI.Text>().text + " > " + row.Find("Next").GetComponent<UnityEngine.UI.Text>().text));
        }
        return string.Join(", ", rows);
    }

    public static void Press(UnityEngine.UI.Button button)
    {
        // One frame runs after the click so that whatever the button's listeners started shows up
        // before the next read.
        button.OnPointerClick(new PointerEventData(null));
        Engine.Step(Program.Frame);
    }

    /// <summary>A finger: down at from, moved over some frames to to, slowing as it settles, lifted there (screen points).</summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        // There are 14 touch frames. Frame 0 begins at from, frames 1 to 12 move, and frame 13
        // ends. The progress is 1 minus t squared, so at frame 6, t is 0.5 and the finger is 75
        // percent of the way. From frame 12 on it rests at to.
        const int steps = 12;
        for (int k = 0; k <= steps + 1; k++)
        {
            TouchPhase phase = k == 0 ? TouchPhase.Began : k > steps ? TouchPhase.Ended : TouchPhase.Moved;
            float t = 1f - Mathf.Min(k, steps) / (float)steps;
            Input.SetTouches(new Touch { position = Vector2.Lerp(from, to, 1f - t * t), phase = phase });
            Engine.Step(Program.Frame);
        }
        // One more frame with no touches at all lets the game see that the finger has gone.
        Input.SetTouches();
        Engine.Step(Program.Frame);
    }

    /// <summary>Where a slot's marker stands on the screen, also while the game hides it (the slot is taken).</summary>
    static Vector2 SlotPoint(CannonDragAndDrop dragDrop, int slot)
    {
        // Reads the drag script's private objList by name. Its entries are indexed by slot number,
        // and the hidden markers still hold their place on the planet.
        var markers = (List<GameObject>)typeof(CannonDragAndDrop).GetField("objList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dragDrop);
        return Camera.main.WorldToScreenPoint(markers[slot].transform.position);
    }

    /// <summary>Drags a turret's button from the customize list onto a slot of the planet.</summary>
    public void Place(ETURRET turret, int slot)
    {
        CustomizeBtnCheck button = Find<CustomizeBtnCheck>(b => b.myTurretType == turret);
        if (button == null)
        {
            throw new ArgumentException("no customize button for " + turret);
        }
        // The drag starts at the bottom centre of the screen, a tenth of the way up.
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height * 0.1f);
        button.OnPointerDown(new PointerEventData(null) { position = from });
        // After the press, isCanDragDrop tells whether a drag may follow. Ownership picks which of
        // the two reasons is printed.
        if (!button.isCanDragDrop)
        {
            output.WriteLine("place " + turret + ": can't be dragged (" + (Info.GetMyTurretHave(turret) ? "already on the planet" : "not owned") + ")");
            return;
        }
        Drag(from, SlotPoint(button.dragDrop, slot));
        output.WriteLine("place " + turret + " " + slot + ": slot holds " + Info.myData.turrets[slot]);
        ShowCustomize();
    }

    /// <summary>Touches the turret on a slot and drags it off the planet.</summary>
    public void Remove(int slot)
    {
        // The turret is read before the drag so that the message can still name it once the slot
        // is cleared.
        ETURRET turret = Info.myData.turrets[slot];
        PlanetObject placed = GameManager.Instance.myPlanet.planetList[slot];
        if (placed == null)
        {
            output.WriteLine("remove " + slot + ": no turret there");
            return;
        }
        // The drag starts at the placed turret's customizeCheck point and ends at the bottom
        // centre of the screen.
        Drag(Camera.main.WorldToScreenPoint(placed.customizeCheck.position), new Vector2(Screen.width / 2f, Screen.height * 0.1f));
        output.WriteLine("remove " + slot + ": " + turret + (Info.myData.turrets[slot] == ETURRET.NONE ? " taken off" : " still there"));
        ShowCustomize();
    }

    public void Play(UnityEngine.UI.Button button)
    {
        // A locked play button is reported and not pressed, so no round starts.
        if (!button.interactable)
        {
            output.WriteLine("play: locked (no turret on the planet)");
            return;
        }
        Press(button);
        output.WriteLine("round: " + GameManager.Instance.gameMode + " | turrets " + string.Join(",", Info.myData.turrets));
        PlayRound();
    }

    /// <summary>Opens the preview of a turret, lets it fire for two seconds and prints the panel's texts.</summary>
    public void Preview(ETURRET turret)
    {
        PreviewManager preview = UIManager.Instance.previewManager;
        if (!preview.turretList.Exists(t => t.myTurretType == turret))
        {
            throw new ArgumentException("no preview for " + turret);
        }
        preview.OnTurret(turret);
        int hits = 0;
        Engine.Run(2f, Program.Frame, () =>
        {
            // Only active components are counted, so each frame adds the damage texts on screen at
            // that moment. The sum grows with every frame a text stays visible, and only whether
            // it is above zero is printed.
            hits += ObjectPoolManager.Instance.objectPoolTable["DamageText"].GetComponentsInChildren<DamageText>().Length;
            return false;
        });
        output.WriteLine("preview " + turret + ": " + preview.levelText.text + " | " + preview.previewInfoBeforeText.text + " "
            + preview.previewInfoText.text + " | damage texts on the preview enemy " + (hits > 0 ? "shown" : "none"));
    }

    /// <summary>Presses the pause button, waits two seconds of real time, presses it again.</summary>
    void Pause()
    {
        UnityEngine.UI.Button pause = UIManager.Instance.mainGameTrans.Find("PauseButton").GetComponent<UnityEngine.UI.Button>();
        Press(pause);
        string before = UIManager.Instance.mainGameTimeText.text;
        // These steps run whatever Time.timeScale is, so a paused game shows how far its clock
        // moved over about 60 frames.
        Frames(2f);
        output.WriteLine("pause: time " + before + " -> " + UIManager.Instance.mainGameTimeText.text + " while paused");
        Press(pause);
        Frames(1f);
        output.WriteLine("resume: time " + UIManager.Instance.mainGameTimeText.text);
    }

    /// <summary>Holds the auto button (x4) for a second of real time, then lets go.</summary>
    void Auto()
    {
        AutoButton auto = UIManager.Instance.mainGameTrans.GetComponentInChildren<AutoButton>();
        // The game time before and after the hold shows how much faster time ran while the button
        // was held.
        float start = GameManager.Instance.nowGameTime;
        auto.OnPointerDown(new PointerEventData(null));
        Frames(1f);
        output.WriteLine("auto held 1 s: game time +" + (GameManager.Instance.nowGameTime - start).ToString("0.0") + " s (x" + Time.timeScale + ")");
        auto.OnPointerUp(new PointerEventData(null));
        output.WriteLine("auto released: x" + Time.timeScale);
    }

    static void Frames(float realSeconds)
    {
        // The loop adds one frame length until the given number of seconds is reached, which makes
        // about 30 steps per second.
        for (float t = 0f; t < realSeconds; t += Program.Frame)
        {
            Engine.Step(Program.Frame);
        }
    }

    void Switch(string which, bool on)
    {
        if (which == "sound")
        {
            if (on) Info.SoundOn(); else Info.SoundOff();
        }
        else if (on)
        {
            Info.MusicOn();
        }
        else
        {
            Info.MusicOff();
        }
        output.WriteLine(which + ": " + (on ? "on" : "off"));
    }

    void LevelUp(string what)
    {
        if (what == "planet")
        {
            Info.LevelUpPlanet();
            output.WriteLine("planet: level " + Info.myData.planet_Level);
        }
        else if (what == "moon")
        {
            Info.LevelUpMoon();
            // The moon is refreshed after its level-up, the same as after buymoon, so the planet's
            // moon picks up the new state.
            GameManager.Instance.myPlanet.RefreshMoon();
            output.WriteLine("moon: level " + Info.myData.moon_Level);
        }
        else
        {
            throw new ArgumentException("levelup takes planet or moon, not " + what + " (a turret's level comes with upgrade TYPE)");
        }
    }

    public void ShowCustomize()
    {
        UIManager ui = UIManager.Instance;
        // Nothing is printed while the customize screen is closed, for example during a round.
        if (!ui.customizeObj.activeSelf)
        {
            return;
        }
        // The first active Text under PlanetInfo is its Level label, which is printed before the
        // word planet.
        output.WriteLine("customize: " + ui.planetInfoUI.GetComponentInChildren<UnityEngine.UI.Text>().text + " planet, max HP "
            + GameManager.Instance.myPlanet.planetMaxHp + " | tutorial hint " + (ui.tutorialObj.activeSelf ? "shown" : "off")
            + " | turrets " + string.Join(",", Info.myData.turrets)
            + " | play " + (ui.normalPlayButton.interactable ? "ready" : "locked (no turret on the planet)")
            + " | coins " + Info.myData.coin);
    }
}
