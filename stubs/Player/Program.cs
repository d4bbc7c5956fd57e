// Stands in for the Unity player, the host program: creates Main, runs the engine stand-in's player loop
// paced to the wall clock, and takes typed commands (show, tap, type, key escape, wait, quit) from stdin.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

    static int Main(string[] args)
    {
        // As in Unity, what the game writes to the console goes to the log (stderr); stdout is the Player's own.
        TextWriter output = Console.Out;
        Console.SetOut(Console.Error);
        string root = AppContext.BaseDirectory;
        while (root != null && !File.Exists(Path.Combine(root, "Game.sln")))
            root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
        root = root ?? Directory.GetCurrentDirectory();
        string persistent = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(root, ".persistent"));
        Directory.CreateDirectory(persistent);
        PlayerLoop.Setup(Path.Combine(root, "Assets"), persistent);
        PlayerLoop.LoadScene(Path.Combine(root, "Assets", "Scene.txt"));
        new GameObject("Main").AddComponent<global::Main>();

        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) Lines.Add(line);
            Lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double next = 0, waitUntil = 0;
        while (!PlayerLoop.QuitRequested)
        {
            string line;
            while (clock.Elapsed.TotalSeconds >= waitUntil && Lines.TryTake(out line))
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                switch (parts[0])
                {
                    case "show":
                        output.Write(UIStandIn.Show());
                        if (Kogarasi.WebView.WebViewBehavior.Current != null)
                            output.WriteLine("webview " + Kogarasi.WebView.WebViewBehavior.Current);
                        break;
                    case "tap":
                        if (parts.Length < 2 || !UIStandIn.Tap(line.Trim().Substring(4).Trim())) output.WriteLine("no such object");
                        break;
                    case "type":
                        if (parts.Length < 3 || !UIStandIn.Type(parts[1], parts[2])) output.WriteLine("no such input");
                        break;
                    case "key":
                        if (parts.Length > 1 && parts[1] == "escape") Input.QueueKey(KeyCode.Escape);
                        break;
                    case "wait":
                        waitUntil = clock.Elapsed.TotalSeconds + (parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        output.WriteLine("commands: show, tap NAME, type NAME TEXT, key escape, wait SECONDS, quit");
                        break;
                }
                output.Flush();
                if (PlayerLoop.QuitRequested) break;
            }
            if (PlayerLoop.QuitRequested || (Lines.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil)) break;
            PlayerLoop.RunFrame();
            next += 1.0 / 30;
            double sleep = next - clock.Elapsed.TotalSeconds;
            if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
        }
        // The last frame sends OnApplicationQuit, as Unity does when the player quits (the game saves its settings there).
        Application.Quit();
        PlayerLoop.RunFrame();
        return 0;
    }
}
