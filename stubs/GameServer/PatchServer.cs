// Stands in for the patch server (the game's FTP address, served over HTTP on 127.0.0.1): at start it
// makes <folder>update3.dat from the files in Assets/Bundles/{Data,UI,Atlas,Effect,GroundEdge,Sound}
// and serves it and each file, encrypted as EngineTools.DecryptionBytes reverses. GET and HEAD, the
// whole file each time (no Range), one request a connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LanmeLor.Memory;

public class PatchServer
{
    /// <summary>
    /// EngineTools._BytesKey (private there): DecryptionBytes is DES-CBC, PKCS7, key = IV = these 8
    /// ASCII bytes.
    /// </summary>
    const string BytesKey = "<BUNDLE>";

    /// <summary>
    /// The bundle folders the game's loaders read, under persistentDataPath/Android/Assetbundle/.
    /// </summary>
    static readonly string[] Kinds = { "Data", "UI", "Atlas", "Effect", "GroundEdge", "Sound" };

    /// <summary>
    /// The URL path DownloadManage asks under (FTP + "Android/" + client version + "/").
    /// </summary>
    public readonly string Folder;

    Dictionary<string, byte[]> _Files = new Dictionary<string, byte[]>();
    int _Port;

    public PatchServer(string bundles, string ftp)
    {
        Uri url = new Uri(DownloadManage.GetFtpUrl(ftp));
        _Port = url.Port;
        Folder = url.AbsolutePath.TrimStart('/');
        StringBuilder list = new StringBuilder();
        list.Append("AVWSEN\n");
        list.Append(GlobalFunction.GetClientVer()).Append('\n');
        // GlobalFunction.IsGetBulletin: this line means no bulletin.
        list.Append("emty builletin\n");
        foreach (string kind in Kinds)
        {
            string dir = Path.Combine(bundles, kind);
            if (!Directory.Exists(dir))
                continue;
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string name = "Assetbundle/" + kind + "/" + Path.GetRelativePath(dir, file).Replace('\\', '/');
                byte[] data = Encrypt(File.ReadAllBytes(file));
                _Files[Folder + name] = data;
                // kind urlfile localfile md5 size: O = saved as sent.
                list.AppendFormat("O {0} {0} {1} {2}\n", name, EngineTools.CalculateMD5Hash(data), data.Length);
            }
        }
        _Files[Folder + "update3.dat"] = Encoding.UTF8.GetBytes(list.ToString());
        Console.WriteLine("[patch] update3.dat lists {0} files", _Files.Count - 1);
    }

    static byte[] Encrypt(byte[] plain)
    {
        using (DES des = DES.Create())
        {
            des.Key = Encoding.ASCII.GetBytes(BytesKey);
            des.IV = des.Key;
            return des.EncryptCbc(plain, des.IV, PaddingMode.PKCS7);
        }
    }

    public void Start()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, _Port);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string request = reader.ReadLine();
                if (request == null)
                    return;
                // The headers are read and not used.
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                }

                string[] parts = request.Split(' ');
                string method = parts[0];
                string path = parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Split('?')[0].TrimStart('/')) : string.Empty;
                byte[] body;
                string status;
                if (method != "GET" && method != "HEAD")
                {
                    status = "405 Method Not Allowed";
                    body = new byte[0];
                }
                else if (_Files.TryGetValue(path, out body))
                {
                    status = "200 OK";
                }
                else
                {
                    status = "404 Not Found";
                    body = new byte[0];
                }

                string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: application/octet-stream\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n", status, body.Length);
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                if (method == "GET")
                    stream.Write(body, 0, body.Length);
                Console.WriteLine("[patch] {0} /{1} -> {2}, {3} bytes", method, path, status, body.Length);
            }
            catch (IOException e)
            {
                Console.WriteLine("[patch] connection ended: " + e.Message);
            }
        }
    }
}
