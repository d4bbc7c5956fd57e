// Stands in for the game server and the patch server: finds the repo, reads the game's settings file
// (Assets/SystemFile.xml: ServerIP, ServerPORT, FTP), builds the world from the patch's tables, then
// serves the patch over HTTP and the game over TCP, both on 127.0.0.1 only.
using System;
using System.IO;
using System.Threading;
using System.Xml;

static class Program
{
    static int Main(string[] args)
    {
        string root = FindRoot(AppContext.BaseDirectory) ?? FindRoot(Directory.GetCurrentDirectory());
        if (root == null)
        {
            Console.WriteLine("[server] no Assets/SystemFile.xml above " + Directory.GetCurrentDirectory());
            return 1;
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(root, "Assets", "SystemFile.xml"));
        string ip = doc.DocumentElement["ServerIP"].InnerText.Trim();
        int port = int.Parse(doc.DocumentElement["ServerPORT"].InnerText.Trim());
        Uri ftp = new Uri(doc.DocumentElement["FTP"].InnerText.Trim());
        if (ip != "127.0.0.1" || ftp.Host != "127.0.0.1")
        {
            Console.WriteLine("[server] the settings name {0} and {1}; this stand-in listens on 127.0.0.1 only", ip, ftp.Host);
            return 1;
        }

        string bundles = Path.Combine(root, "Assets", "Bundles");
        PatchServer patch = new PatchServer(bundles, ftp.ToString());
        World world = new World(Path.Combine(bundles, "Data"));
        GameServer game = new GameServer(world, port);

        patch.Start();
        game.Start();
        Console.WriteLine("[server] patch http://127.0.0.1:{0}/{1}, game 127.0.0.1:{2}", ftp.Port, patch.Folder, port);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    static string FindRoot(string dir)
    {
        while (dir != null && !File.Exists(Path.Combine(dir, "Assets", "SystemFile.xml")))
            dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
        return dir;
    }
}
