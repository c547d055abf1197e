// Stands in for the game backend (showusertex.php, purchasetex.php; purchases kept in the data folder's
// backend.txt, a line "uid=tex,tex,..." per player, so they outlive a start) and the
// texture download host (Textures/Car1.jpg to Car45.jpg): one HTTP server on 127.0.0.1, reached through
// the http_proxy setting, answering by the request's absolute URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public static class WebStandIn
{
    const string Backend = "http://game-backend.example/rocketleague/webservice/";
    const string Downloads = "http://downloads.example/rocketleague/Textures/Car";

    /// <summary>When true every request is answered 503, as a failing backend would.</summary>
    public static bool Down;

    static TcpListener listener;
    static string store;
    static readonly Dictionary<string, List<string>> owned = new Dictionary<string, List<string>>();
    static readonly byte[] placeholder = BlankJpeg();

    /// <summary>Serves the purchases recorded in dataFolder (none in a fresh one).</summary>
    public static int Start(string dataFolder)
    {
        lock (owned)
        {
            store = Path.Combine(dataFolder, "backend.txt");
            owned.Clear();
            if (File.Exists(store))
            {
                foreach (string line in File.ReadAllLines(store))
                {
                    int eq = line.IndexOf('=');
                    owned[line.Substring(0, eq)] = new List<string>(line.Substring(eq + 1).Split(',', StringSplitOptions.RemoveEmptyEntries));
                }
            }
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Task.Run(Accept);
            }
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }

    static async Task Accept()
    {
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            try
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] line = (reader.ReadLine() ?? "").Split(' ');
                string host = "";
                for (string h = reader.ReadLine(); !string.IsNullOrEmpty(h); h = reader.ReadLine())
                {
                    if (h.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                        host = h.Substring(5).Trim();
                }
                string url = line.Length > 1 ? line[1] : "";
                if (url.StartsWith("/"))
                    url = "http://" + host + url;
                int status;
                byte[] body = Answer(url, out status);
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Error")
                    + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(body);
            }
            catch (IOException)
            {
            }
        }
    }

    static byte[] Answer(string url, out int status)
    {
        status = 200;
        if (Down)
        {
            status = 503;
            return Encoding.ASCII.GetBytes("Service Unavailable");
        }
        int q = url.IndexOf('?');
        string path = q < 0 ? url : url.Substring(0, q);
        var query = HttpUtility.ParseQueryString(q < 0 ? "" : url.Substring(q + 1));
        string uid = query["uid"];
        if (path == Backend + "showusertex.php" && uid != null)
        {
            lock (owned)
                return Encoding.ASCII.GetBytes(owned.TryGetValue(uid, out var list) ? string.Join(",", list) : "");
        }
        if (path == Backend + "purchasetex.php" && uid != null && int.TryParse(query["texstr"], out int tex))
        {
            lock (owned)
            {
                if (!owned.TryGetValue(uid, out var list))
                    owned[uid] = list = new List<string>();
                if (!list.Contains(tex.ToString()))
                    list.Add(tex.ToString());
                var lines = new List<string>();
                foreach (var entry in owned)
                    lines.Add(entry.Key + "=" + string.Join(",", entry.Value));
                File.WriteAllLines(store, lines);
            }
            return Encoding.ASCII.GetBytes("success");
        }
        if (path.StartsWith(Downloads) && path.EndsWith(".jpg")
            && int.TryParse(path.Substring(Downloads.Length, path.Length - Downloads.Length - 4), out int n) && n >= 1 && n <= 45)
            return placeholder;
        status = 404;
        return Encoding.ASCII.GetBytes("Not Found");
    }

    /// <summary>A 1x1 grey baseline JPEG: one quantization table, one-code Huffman tables, one block.</summary>
    static byte[] BlankJpeg()
    {
        var b = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0x00, 0x43, 0x00 };
        for (int i = 0; i < 64; i++)
            b.Add(1);
        b.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x11, 0x00 });
        for (int table = 0; table < 2; table++)
        {
            b.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, (byte)(table << 4), 0x01 });
            b.AddRange(new byte[16]);
        }
        b.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00, 0x3F, 0xFF, 0xD9 });
        return b.ToArray();
    }
}
