// Stand-in for the game's web backend (not the real one): a small HTTP/1.1 server on 127.0.0.1
// that the game reaches through http_proxy. It serves the XML files kept in data/, blank PNG
// pictures named by size, and the PHP pages (Pages.cs). Requests come in proxy form
// ("POST http://www.gamestudio.example/... HTTP/1.1") or origin form; only the path counts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace GameWeb
{
    public class WebServer
    {
        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();
        public int Port { get; private set; }
        /// <summary>The game's pages and accounts of this server (in memory only).</summary>
        public Pages Pages { get; } = new Pages();
        /// <summary>Serve masters_v25.xml with activity/active = 0 (the game shows box 25).</summary>
        public bool Inactive { get; set; }
        /// <summary>Serve masters_v25.xml with Updates/update = 1 (the game shows box 26).</summary>
        public bool UpdateAvailable { get; set; }
        public string DataDir { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

        static readonly Dictionary<string, string> xmlFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            ["/Products/black_and_white/masters_v25.xml"] = "masters_v25.xml",
            ["/Products/black_and_white/advers22.xml"] = "advers22.xml",
            ["/Products/black_and_white/news_pics.xml"] = "news_pics.xml",
            ["/Products/our_products_tablighat/products.xml"] = "products.xml",
        };
        static readonly Regex picPath = new Regex(@"^/Products/[A-Za-z0-9_/]+/pics/([A-Za-z0-9_-]+)_(\d{1,4})x(\d{1,4})\.png$", RegexOptions.IgnoreCase);

        public static WebServer Start(int port)
        {
            var s = new WebServer();
            s.Inactive = Environment.GetEnvironmentVariable("GAMEWEB_INACTIVE") == "1";
            s.UpdateAvailable = Environment.GetEnvironmentVariable("GAMEWEB_UPDATE") == "1";
            s.listener = new TcpListener(IPAddress.Loopback, port);
            s.listener.Start();
            s.Port = ((IPEndPoint)s.listener.LocalEndpoint).Port;
            Task.Run(s.AcceptLoop);
            return s;
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
            lock (clients) { foreach (var c in clients) c.Close(); clients.Clear(); }
        }

        public static void Main(string[] args)
        {
            int port = 8089;
            string env = Environment.GetEnvironmentVariable("GAMEWEB_PORT");
            if (args.Length > 0) port = int.Parse(args[0]);
            else if (!string.IsNullOrEmpty(env)) port = int.Parse(env);
            var server = Start(port);
            Console.WriteLine("GameWeb listening on 127.0.0.1:" + server.Port);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (o, e) => done.Set();
            done.Wait();
            server.Stop();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(); } catch { return; }
                lock (clients) clients.Add(c);
                _ = Task.Run(() => Serve(c));
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using var net = client.GetStream();
                var input = new BufferedStream(net);
                while (true)
                {
                    string line = ReadLine(input);
                    if (line == null) return;
                    if (line.Length == 0) continue;
                    string[] parts = line.Split(' ');
                    if (parts.Length < 3) { Send(net, 400, "text/plain", Encoding.ASCII.GetBytes("bad request"), false, false); return; }
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string h; !string.IsNullOrEmpty(h = ReadLine(input));)
                    {
                        int i = h.IndexOf(':');
                        if (i > 0) headers[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
                    }
                    string method = parts[0].ToUpperInvariant(), target = parts[1];
                    if (headers.TryGetValue("Expect", out var ex) && ex.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        net.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    byte[] body = ReadBody(input, headers);
                    bool keep = parts[2] == "HTTP/1.1"
                        ? !(headers.TryGetValue("Connection", out var ch) && ch.Equals("close", StringComparison.OrdinalIgnoreCase))
                          && !(headers.TryGetValue("Proxy-Connection", out var pc) && pc.Equals("close", StringComparison.OrdinalIgnoreCase))
                        : false;
                    int status; string type; byte[] answer;
                    try { (status, type, answer) = Handle(method, target, headers, body); }
                    catch (BadRequest e) { (status, type, answer) = (400, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
                    catch (Exception e) { (status, type, answer) = (500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); }
                    Send(net, status, type, answer, method == "HEAD", keep);
                    if (!keep) return;
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally { lock (clients) clients.Remove(client); client.Close(); }
        }

        (int, string, byte[]) Handle(string method, string target, Dictionary<string, string> headers, byte[] body)
        {
            if (method != "GET" && method != "POST" && method != "HEAD") return (405, "text/plain", Encoding.ASCII.GetBytes("method not allowed"));
            string path = target, query = "";
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && Uri.TryCreate(target, UriKind.Absolute, out var uri))
                (path, query) = (uri.AbsolutePath, uri.Query.TrimStart('?'));
            else if (target.IndexOf('?') is int q && q >= 0)
                (path, query) = (target.Substring(0, q), target.Substring(q + 1));
            path = Uri.UnescapeDataString(path);

            if (xmlFiles.TryGetValue(path, out var file))
                return (200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(ReadXml(file)));
            var m = picPath.Match(path);
            if (m.Success)
            {
                int w = int.Parse(m.Groups[2].Value), h = int.Parse(m.Groups[3].Value);
                if (w < 1 || h < 1 || w > 4096 || h > 4096) return (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
                return (200, "image/png", Png.Solid(w, h, Png.ColourOf(m.Groups[1].Value)));
            }
            var fields = Form.Parse(query, headers.TryGetValue("Content-Type", out var ct) ? ct : "", body);
            string page = Pages.Answer(path, fields);
            if (page != null) return (200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(page));
            return (404, "text/plain", Encoding.ASCII.GetBytes("not found"));
        }

        string ReadXml(string file)
        {
            string text = File.ReadAllText(Path.Combine(DataDir, file), Encoding.UTF8).TrimStart('\uFEFF');
            if (file != "masters_v25.xml" || (!Inactive && !UpdateAvailable)) return text;
            var doc = XDocument.Parse(text);
            if (Inactive) doc.Root.Element("activity").Element("active").Value = "0";
            if (UpdateAvailable) doc.Root.Element("Updates").Element("update").Value = "1";
            return doc.Declaration + "\n" + doc.ToString();
        }

        static void Send(Stream s, int status, string type, byte[] body, bool head, bool keep)
        {
            string reason = status switch { 200 => "OK", 400 => "Bad Request", 404 => "Not Found", 405 => "Method Not Allowed", _ => "Internal Server Error" };
            string hdr = $"HTTP/1.1 {status} {reason}\r\nContent-Type: {type}\r\nContent-Length: {body.Length}\r\n" +
                         $"Connection: {(keep ? "keep-alive" : "close")}\r\nServer: GameWeb stand-in\r\n\r\n";
            s.Write(Encoding.ASCII.GetBytes(hdr));
            if (!head) s.Write(body);
            s.Flush();
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            for (int b; (b = s.ReadByte()) != '\n';)
            {
                if (b < 0) return sb.Length > 0 ? sb.ToString() : null;
                if (b != '\r') sb.Append((char)b);
            }
            return sb.ToString();
        }

        static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
        {
            var ms = new MemoryStream();
            if (headers.TryGetValue("Transfer-Encoding", out var te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
            {
                for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16)) > 0; ReadLine(s)) Copy(s, ms, n);
                while (!string.IsNullOrEmpty(ReadLine(s))) { }
            }
            else if (headers.TryGetValue("Content-Length", out var cl)) Copy(s, ms, int.Parse(cl));
            return ms.ToArray();
        }

        static void Copy(Stream s, Stream to, int n)
        {
            var buf = new byte[8192];
            while (n > 0)
            {
                int r = s.Read(buf, 0, Math.Min(n, buf.Length));
                if (r <= 0) throw new IOException("connection closed");
                to.Write(buf, 0, r); n -= r;
            }
        }
    }

    /// <summary>Form fields from the query string and an urlencoded or multipart body.</summary>
    public static class Form
    {
        public static Dictionary<string, string> Parse(string query, string contentType, byte[] body)
        {
            var f = new Dictionary<string, string>(StringComparer.Ordinal);
            AddEncoded(f, query);
            var bm = Regex.Match(contentType, @"boundary=""?([^"";]+)""?", RegexOptions.IgnoreCase);
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && bm.Success)
            {
                string text = Encoding.UTF8.GetString(body);
                foreach (string part in text.Split("--" + bm.Groups[1].Value))
                {
                    int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (split < 0) continue;
                    var name = Regex.Match(part.Substring(0, split), @"name=""?([^"";\r\n]+)""?", RegexOptions.IgnoreCase);
                    string value = part.Substring(split + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    if (name.Success) f[name.Groups[1].Value] = value;
                }
            }
            else AddEncoded(f, Encoding.UTF8.GetString(body));
            return f;
        }

        static void AddEncoded(Dictionary<string, string> f, string s)
        {
            foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                f[k] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
        }
    }
}
