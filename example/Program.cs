// The start: builds the scene, loads the data, runs the frame loop and reads commands, one a line.
// The data folder (PlayerPrefs, saved games) is --data DIR, else GAME_DATA_DIR, else ~/.sniper-game.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var index = Array.IndexOf(args, "--data");
        EngineHost.DataPath = index >= 0 && index + 1 < args.Length ? args[index + 1]
            : Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sniper-game");
        var host = new Host(Scene.Load(), Console.Out);
        EngineHost.Frame();
        Console.WriteLine(Host.Usage);
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
        EngineHost.Quit();
    }
}
