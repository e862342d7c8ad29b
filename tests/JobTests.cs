// One short test a job of ../shared/jobs.md, played through the example host's scene and commands
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    // A new install: no prefs, first launch, vibration off
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        GameManager.Instance.FirstLaunch = true;
        GameController.ViberationFlag = false;
        UIManager.gameOverCounter = 0;
        Console.SetOut(output);
        host = new Host();
    }

    // What the commands printed, with all printed since the last call
    string Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Do(command);
        }
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    [Fact]
    public void Job1_LaunchSetsFirstPrefsAndShowsTheMainMenu()
    {
        string shown = Play("show");
        int[] prefs = { prefsManager.GetLevelNo(), prefsManager.GetItemStatus("Turrent", 0), prefsManager.GetItemStatus("Road", 0) };
        Assert.Equal(new[] { 1, 1, 1 }, prefs);
        Assert.Contains("[music] MenusMusic", shown);
        Assert.Contains("[ad] banner shown", shown);
        Assert.Contains("level 1 (next 2), score 0, won 0, coins 0", shown);
        Assert.Contains("wheel: 0 ", shown);
        Assert.Contains("panels: UICanvas mainMenuPanel\n", shown);
        Assert.Contains("buttons: Red Green Blue Yellow pauseGameBtn StartGame", shown);
        Assert.Matches("turret Turret0, road Road0, vibration VibrationOff, environment Environment[0-2]\n", shown);
    }

    [Fact]
    public void Job2_StartGameHidesTheMenuAndItsAds()
    {
        string started = Play("press StartGame", "show");
        Assert.Contains("[music] GamePlayMusic", started);
        Assert.Contains("[ad] banner hidden", started);
        Assert.Contains("[ad] native ad hidden", started);
        Assert.Contains("panels: UICanvas\n", started);
    }
}
