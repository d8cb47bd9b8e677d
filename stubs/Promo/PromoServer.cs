// Stand-in for the promo server XMLMenu reads (global namespace): a small HTTP server on the loopback address serving a folder (stubs/promo).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class PromoServer
{
    static readonly object gate = new object();
    static TcpListener listener;
    static string root, baseUrl;

    /// Starts the server once on a free loopback port (later calls return the same URL) and returns its base URL.
    /// folder defaults to the promo folder next to the running assembly. In .xml files "{host}" becomes the base URL without its trailing slash.
    public static string Start(string folder = null)
    {
        lock (gate)
        {
            if (listener != null) return baseUrl;
            root = Path.GetFullPath(folder ?? Path.Combine(AppContext.BaseDirectory, "promo"));
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            listener = l;
            baseUrl = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/";
            string r = root, u = baseUrl;
            Task.Run(() => AcceptLoop(l, r, u));
            return baseUrl;
        }
    }

    static async Task AcceptLoop(TcpListener l, string folder, string url)
    {
        while (true)
        {
            TcpClient client;
            try { client = await l.AcceptTcpClientAsync(); }
            catch (Exception) { return; }   // stopped
            _ = Task.Run(() => Serve(client, folder, url));
        }
    }

    static void Serve(TcpClient client, string folder, string url)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, leaveOpen: true);
                string requestLine = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }   // headers
                string[] parts = requestLine.Split(' ');
                string path = parts.Length > 1 ? parts[1] : "/";
                int q = path.IndexOfAny(new[] { '?', '#' });
                if (q >= 0) path = path.Substring(0, q);
                path = Uri.UnescapeDataString(path).TrimStart('/');
                string file = Path.GetFullPath(Path.Combine(folder, path));
                bool inside = file.StartsWith(folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
                bool head = parts[0] == "HEAD";

                if (!inside || !File.Exists(file) || (parts[0] != "GET" && !head))
                {
                    Respond(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("not found\n"), head);
                    return;
                }
                byte[] body = File.ReadAllBytes(file);
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".xml")
                    body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{host}", url.TrimEnd('/')));
                string type = ext == ".xml" ? "application/xml" : ext == ".png" ? "image/png" : "application/octet-stream";
                Respond(stream, "200 OK", type, body, head);
            }
            catch (Exception) { }   // client went away
        }
    }

    static void Respond(Stream stream, string status, string type, byte[] body, bool headOnly)
    {
        string header = $"HTTP/1.1 {status}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n";
        byte[] h = Encoding.ASCII.GetBytes(header);
        stream.Write(h, 0, h.Length);
        if (!headOnly) stream.Write(body, 0, body.Length);
        stream.Flush();
    }
}
