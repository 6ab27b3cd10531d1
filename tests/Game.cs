using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game for a test: in its own process through the start program, as a user starts it,
// or in this process through the engine stand-in's player, so a test can look at the game's objects.
static class Game
{
    public static string NewPrefs()
    {
        var dir = Path.Combine(Path.GetTempPath(), "tdgame-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Output and log of the start program given these commands on standard input.
    public static string Run(string prefs, string commands, string lang = "en_US.UTF-8")
    {
        var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Start.dll")}\" --prefs \"{prefs}\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["LANG"] = lang;
        info.Environment.Remove("LC_ALL");
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands);
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output + error.Result;
    }

    public static StringWriter Log;

    // The game started in this process on a new profile, run to its main menu.
    public static Player Start(string prefs = null)
    {
        Log = new StringWriter();
        var player = new Player(null, prefs ?? NewPrefs(), Log);
        player.Start();
        player.Do("wait 2");
        return player;
    }
}
