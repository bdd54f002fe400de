using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, in a data folder of the test's own, and drives it by commands.</summary>
public sealed class GameRun
{
    public readonly string DataPath;
    public readonly string Account;
    public Scene Scene { get; private set; }
    public Host Host { get; private set; }
    public ReferenceController Refs { get { return Scene.Refs; } }
    public GameSave Save { get { return Refs.GameSave_ScriptableObject; } }

    GameRun(string dataPath, string account)
    {
        DataPath = dataPath;
        Account = account;
        EngineHost.Reset();
        EngineHost.DataPath = dataPath;
        PlayGamesPlatform.Account = account;
        Scene = Scene.Load();
        Host = new Host(Scene, TextWriter.Null);
    }

    /// <summary>A fresh start: the scene is loaded and awake, no frame has run yet.</summary>
    public static GameRun Start(string account = null)
    {
        return new GameRun(Path.Combine(Root, Guid.NewGuid().ToString("N")), account);
    }

    /// <summary>The tests' data folders, removed when the test run ends.</summary>
    static readonly string Root = Folder();

    static string Folder()
    {
        var root = Path.Combine(Path.GetTempPath(), "sniper-tests-" + Environment.ProcessId);
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(root)) Directory.Delete(root, true); };
        return root;
    }

    /// <summary>Quits (PlayerPrefs saved) and starts again on the same data folder.</summary>
    public GameRun Restart(string account = null)
    {
        EngineHost.Quit();
        return new GameRun(DataPath, account ?? Account);
    }

    public GameRun Do(params string[] commands)
    {
        foreach (var command in commands) Assert.True(Host.Execute(command), command);
        return this;
    }

    /// <summary>Starts a level through the menus as a player does; later levels are opened first.</summary>
    public static GameRun Level(int index, Action<GameRun> setup = null, bool cheats = false)
    {
        var run = Start().Do("wait 0.1");
        if (cheats)
        {
            PlayerPrefs.SetInt("Cheats", 1);
            run = run.Restart().Do("wait 0.1");
        }
        run.Save.Level_Opened = index;
        run.Do("click Button_Close", "click Button_Play", "click Button_Go", "click LevelItem(Clone) " + (index + 1));
        if (setup != null) setup(run);
        return run.Do("click Button_Next");
    }

    /// <summary>Turns the player round, away from the enemies in front of the spawn.</summary>
    public GameRun TurnAway()
    {
        Scene.Player.transform.rotation = Quaternion.Euler(0, 180, 0);
        return this;
    }

    public Enemy Enemy(string name)
    {
        return Refs.CTR_Level.CurrentEnemyLevelController.EnemyList.Single(e => e.name == name);
    }

    public string Screen()
    {
        var text = new StringWriter();
        new Host(Scene, text).Show();
        return text.ToString();
    }

    public static GameObject Find(string name)
    {
        return Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.name == name && t.gameObject.activeInHierarchy).Select(t => t.gameObject).FirstOrDefault();
    }

    public static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

    public bool PopUpShows(string message) { return Refs.Panel_PopUp.gameObject.activeSelf && TextOf("Message") == message; }

    public string Message(string key) { return Refs.LocalizationData_ScriptableObject.GetMessageText(key); }
    public string Dialog(string key) { return Refs.LocalizationData_ScriptableObject.GetDialogText(key); }
}
