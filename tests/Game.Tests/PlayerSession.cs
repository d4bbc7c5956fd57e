using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The game as a player runs it: the Player program in its own process (the engine's state is static),
/// on a fresh persistent folder, against the server stand-ins that GameServers starts in this process.
/// </summary>
sealed class PlayerSession : IDisposable
{
    readonly Process _Process;
    readonly StringBuilder _Out = new StringBuilder();
    readonly StringBuilder _Log = new StringBuilder();
    // ShowUntil's `show`s asked and answered, and what the Player printed up to the last answer.
    int _Asked, _Answered;
    string _Answer = string.Empty;
    public readonly string Persistent;

    public PlayerSession(string persistent = null)
    {
        GameServers.Start();
        Persistent = persistent ?? Directory.CreateTempSubdirectory("game-").FullName;
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        info.ArgumentList.Add(Persistent);
        _Process = Process.Start(info);
        _Process.OutputDataReceived += (s, e) =>
        {
            if (e.Data == null) return;
            lock (_Out)
            {
                // The line the Player answers an unknown command with ends the `show` ShowUntil sends before it.
                if (!e.Data.StartsWith("commands: ")) _Out.AppendLine(e.Data);
                else { _Answered++; _Answer = _Out.ToString(); _Out.Clear(); Monitor.PulseAll(_Out); }
            }
        };
        _Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_Log) _Log.AppendLine(e.Data); };
        _Process.BeginOutputReadLine();
        _Process.BeginErrorReadLine();
    }

    /// <summary>
    /// A returning player past the tutorial, as the server's database holds one: a new account in the world
    /// with every tutorial mark passed, then <paramref name="prepare"/> (troops, buildings ...), then the game
    /// started on a persistent folder that saved that account, logged in to the main city.
    /// </summary>
    public static PlayerSession Returning(out World.Player player, Action<World.Player> prepare = null)
    {
        GameServers.Start();
        World world = GameServers.World;
        lock (world)
        {
            player = world.Login(new RNet_AccountLogin { Account = "test-" + Guid.NewGuid().ToString("N") });
            for (int id = 1; id <= 50; id++)
                player.MainInfo.Beginer.SetPass(id);
            if (prepare != null)
                prepare(player);
        }
        string folder = Directory.CreateTempSubdirectory("game-").FullName;
        File.WriteAllText(Path.Combine(folder, "SystemFile.xml"), string.Format(
            "<SystemFile><Account>{0}</Account><PlayerID>{1}</PlayerID><CommunityBind>LoginType_None</CommunityBind></SystemFile>",
            player.Account, player.ID));
        PlayerSession game = new PlayerSession(folder);
        game.ShowUntil("Btn_LoginGen [button]");
        game.Send("tap Btn_LoginGen");
        game.ShowUntil("UI_Main", "Lbl_Open_Food");
        return game;
    }

    public void Send(string command)
    {
        _Process.StandardInput.WriteLine(command);
        _Process.StandardInput.Flush();
    }

    /// <summary>
    /// Types `show` once a second until the screen holds every text given; returns that screen (with what the
    /// commands sent since the last `show` printed). Each `show` is judged once the Player has answered it, a `wait` may hold it back.
    /// </summary>
    public string ShowUntil(params string[] texts)
    {
        string screen = string.Empty;
        for (DateTime end = DateTime.Now.AddSeconds(120); DateTime.Now < end; )
        {
            int asked = ++_Asked;
            Send("show\nend");
            Thread.Sleep(1000);
            lock (_Out)
            {
                while (_Answered < asked && DateTime.Now < end) Monitor.Wait(_Out, 1000);
                if (_Answered < asked) break;
                screen = _Answer;
            }
            if (Array.TrueForAll(texts, t => screen.Contains(t)))
                return screen;
        }
        throw new TimeoutException("the screen never showed " + string.Join(", ", texts) + ":\n" + screen);
    }

    /// <summary>ShowUntil, shown again (up to ten times) while the screen still holds <paramref name="gone"/>.</summary>
    public string ShowUntilGone(string gone, params string[] texts)
    {
        string screen = ShowUntil(texts);
        for (int i = 0; i < 10 && screen.Contains(gone); i++)
            screen = ShowUntil(texts);
        return screen;
    }

    /// <summary>What the game has logged so far (the Player's stderr).</summary>
    public string Log
    {
        get { lock (_Log) return _Log.ToString(); }
    }

    public void Dispose()
    {
        try { Send("quit"); } catch (IOException) { }
        if (!_Process.WaitForExit(10000))
            _Process.Kill(true);
    }
}

/// <summary>
/// Tests that count the world's players or change what every player sees (announcements, the world
/// chat) run alone, after the other test classes, which run side by side, each with its own players.
/// </summary>
[CollectionDefinition("Player", DisableParallelization = true)]
public class PlayerCollection
{
}

/// <summary>The game and patch server stand-ins, started once for all tests, as the README starts them.</summary>
static class GameServers
{
    public static World World;
    static readonly object _Lock = new object();

    public static void Start()
    {
        lock (_Lock)
        {
            if (World != null) return;
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string bundles = Path.Combine(root, "Assets", "Bundles");
            new PatchServer(bundles, "http://127.0.0.1:6061/").Start();
            World world = new World(Path.Combine(bundles, "Data"));
            new GameServer(world, 6060).Start();
            World = world;
        }
    }
}
