// Stand-in for the game's own web server ("Ajax") and for Loggly's log input, on 127.0.0.1.
// It answers /init from server.txt beside it, keeps each device's last report, answers /redeem
// from it, refuses every receipt, serves blank PNG icons and keeps what is posted to /inputs/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class StandInServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    /// <summary>Its address, ending in a slash.</summary>
    public readonly string Url;

    /// <summary>The fields of each device's reports, the latest value of each.</summary>
    public readonly Dictionary<string, Dictionary<string, string>> Reports = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>What was posted to Loggly's input.</summary>
    public readonly List<Dictionary<string, string>> Logs = new List<Dictionary<string, string>>();

    public StandInServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e) { context.Response.StatusCode = 500; Console.Error.WriteLine("StandInServer: " + e.Message); }
            context.Response.Close();
        }
    }

    void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        NameValueCollection query = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        Dictionary<string, string> form = query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query[k]);
        string device = form.TryGetValue("DeviceID", out string id) ? id : "";
        string reply = "";
        byte[] body = null;
        lock (this)
        {
            if (path == "/init")
                reply = string.Join("\n", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "server.txt")).Where(l => !l.StartsWith("#"))).Replace("{server}", Url);
            else if (path == "/report")
            {
                if (!Reports.ContainsKey(device)) Reports[device] = new Dictionary<string, string>();
                foreach (var field in form) Reports[device][field.Key] = field.Value;
                reply = "OK";
            }
            else if (path == "/redeem")
            {
                Reports.TryGetValue(device, out Dictionary<string, string> report);
                reply = string.Join("\n", (report ?? new Dictionary<string, string>()).Where(f => f.Key == "Int_Cash" || f.Key.StartsWith("Str_Owned")).Select(f => f.Key + "=" + f.Value));
            }
            else if (path == "/receipt")
                reply = "Code=PURCHASE_ERROR";
            else if (path.StartsWith("/icon/"))
                body = BlankPng(64, 64);
            else if (path.StartsWith("/inputs/"))
            {
                // Keeps the body's form fields in memory only; unlike Loggly's input, nothing is
                // stored for search.
                Logs.Add(form);
                reply = "{\"response\":\"ok\"}";
            }
            else
                context.Response.StatusCode = 404;
        }
        body = body ?? Encoding.UTF8.GetBytes(reply);
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    static byte[] BlankPng(int width, int height)
    {
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 4], 0, 1 + width * 4);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static byte[] Be(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typed)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        png.Write(Be(data.Length), 0, 4);
        png.Write(typed, 0, typed.Length);
        png.Write(Be((int)~crc), 0, 4);
    }

    public void Dispose() { listener.Close(); }
}
