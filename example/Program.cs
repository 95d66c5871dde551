// The start: does the host's part (what Unity and the scene files would do), plays the player's taps given as
// arguments through the game's own entry points and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public const float Frame = 1f / 30f;

    public static int Main(string[] args)
    {
        var commands = new List<string>();
        float seconds = 600f;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data":
                    Application.persistentDataPath = args[++i];
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(args[++i]));
                    break;
                case "--seconds":
                    seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
                    break;
                case "--help":
                    Console.WriteLine("usage: example [--data DIR] [--seed N] [--seconds N]");
                    return 0;
                default:
                    commands.Add(args[i]);
                    break;
            }
        }
        Debug.unityLogger.logEnabled = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        Start();
        var game = new Session(Console.Out, seconds);
        game.ShowStart();
        if (GameManager.Instance.isGameStart)
        {
            game.PlayRound();
        }
        game.ShowCustomize();
        Engine.Quit();
        return 0;
    }

    /// <summary>Registers the scenes, loads scene 0 and runs frames until scene 1 stands.</summary>
    public static void Start()
    {
        MainScene.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Run(1f, Frame, () => UIManager.Instance != null && Engine.frameCount > 3);
    }
}

/// <summary>What the player sees and does, frame by frame.</summary>
public class Session
{
    readonly System.IO.TextWriter output;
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
            + " | coins " + Info.myData.coin + " | planet level " + Info.myData.planet_Level
            + " | signed in " + Social.localUser.authenticated);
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
        int wave = 0;
        float end = Time.time + seconds;
        while (!ui.resultObj.activeSelf && Time.time < end)
        {
            if (GameManager.Instance.WaveNum != wave)
            {
                wave = GameManager.Instance.WaveNum;
                output.WriteLine("wave " + wave + " | " + RoundLine());
            }
            Engine.Step(Program.Frame);
        }
        if (ui.resultObj.activeSelf)
        {
            output.WriteLine("result: " + ui.resultTitleText.text + " | score " + ui.resultScoreText.text + " (" + ui.resultScoreRankText.text
                + ") | wave " + ui.resultWaveText.text + " (" + ui.resultWaveRankText.text + ")");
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

    public void ShowCustomize()
    {
        UIManager ui = UIManager.Instance;
        if (!ui.customizeObj.activeSelf)
        {
            return;
        }
        output.WriteLine("customize: turrets " + string.Join(",", Info.myData.turrets)
            + " | play " + (ui.normalPlayButton.interactable ? "ready" : "locked (no turret on the planet)")
            + " | coins " + Info.myData.coin);
    }
}
