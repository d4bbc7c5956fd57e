// Stands in for the Unity player, the host program: creates Main, runs the engine stand-in's player loop
// paced to the wall clock, and takes typed commands (show, tap, drag, type, key escape, wait, quit) from stdin.
// Touches on the world (tap Ground X Y, drag NAME X Y) hit the grid cell's centre, as Unity's camera raycast would;
// drag NAME OTHER moves a touch from one widget onto another.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

static class Program
{
    static readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
    // The steps of a drag, one a frame, as a finger moves.
    static readonly Queue<Func<bool>> Touch = new Queue<Func<bool>>();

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
        // The game's NGUI copy hands each touch to the game's control first.
        UICamera.notifyFilter = (go, funcName, obj) => ContralManage.Instance.EventContral(go, funcName, obj);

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
            if (Touch.Count > 0 && !Touch.Dequeue()()) { Touch.Clear(); output.WriteLine("no such object"); output.Flush(); }
            while (Touch.Count == 0 && clock.Elapsed.TotalSeconds >= waitUntil && Lines.TryTake(out line))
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
                        int x, y;
                        string name = line.Trim().Substring(4).Trim();
                        bool done = Cell(name, out name, out x, out y) ? UIStandIn.Tap(name, CellPoint(x, y), ScreenPoint(CellPoint(x, y))) : UIStandIn.Tap(name);
                        if (parts.Length < 2 || !done) output.WriteLine("no such object");
                        break;
                    case "drag":
                        if (Cell(line.Trim().Substring(4).Trim(), out name, out x, out y)) Drag(name, x, y);
                        else if (parts.Length == 3) DragOnto(parts[1], parts[2]);
                        else output.WriteLine("drag NAME X Y, drag NAME OTHER");
                        break;
                    case "type":
                        if (parts.Length < 2 || !UIStandIn.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty)) output.WriteLine("no such input");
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
                        output.WriteLine("commands: show, tap NAME, tap Ground X Y, drag NAME X Y, drag NAME OTHER, type NAME [TEXT], key escape, wait SECONDS, quit");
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

    // "NAME X Y": a name and a grid cell.
    static bool Cell(string text, out string name, out int x, out int y)
    {
        string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        name = text;
        x = y = 0;
        if (words.Length < 3 || !int.TryParse(words[words.Length - 2], out x) || !int.TryParse(words[words.Length - 1], out y)) return false;
        name = string.Join(" ", words, 0, words.Length - 2);
        return true;
    }

    // A grid cell's centre in the world, where the camera's ray meets the ground.
    static Vector3 CellPoint(int x, int y)
    {
        return new Vector3((x + 0.5f) * GLOBALCONST.BLOCKSZIE, (y + 0.5f) * GLOBALCONST.BLOCKSZIE, 0f);
    }

    // Where the map camera (orthographic, looking down -z) shows a world point on the screen.
    static Vector2 ScreenPoint(Vector3 point)
    {
        Camera camera = GlobalFunction.MainCamera;
        float scale = Screen.height / 2f / camera.orthographicSize;
        Vector3 offset = point - camera.transform.position;
        return new Vector2(offset.x * scale + Screen.width / 2f, offset.y * scale + Screen.height / 2f);
    }

    // Press on NAME (the ground where the last touch was), move to the cell in two steps, release.
    static void Drag(string name, int x, int y)
    {
        Vector3 to = CellPoint(x, y), near = to - new Vector3(GLOBALCONST.BLOCKSZIE / 4f, 0f, 0f);
        Touch.Enqueue(() =>
        {
            bool onGround = UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject.name == name;
            return onGround ? UIStandIn.Press(name, UICamera.lastHit.point, UICamera.lastTouchPosition) : UIStandIn.Press(name, null, null);
        });
        Touch.Enqueue(() => UIStandIn.DragTo("Ground", near, ScreenPoint(near)));
        Touch.Enqueue(() => UIStandIn.DragTo("Ground", to, ScreenPoint(to)));
        Touch.Enqueue(UIStandIn.Release);
    }

    // Press on NAME (a widget), move onto where the widget OTHER is, release.
    static void DragOnto(string name, string other)
    {
        Touch.Enqueue(() => UIStandIn.Press(name, null, null));
        Touch.Enqueue(() => UIStandIn.DragTo(other, null, null));
        Touch.Enqueue(UIStandIn.Release);
    }
}
