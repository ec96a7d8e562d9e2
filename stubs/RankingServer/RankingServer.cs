// Stand-in for the game's ranking server (checkconnection.php and ranking.php): a small HTTP
// server on this machine that keeps the entries in memory, per game id.
// Start: dotnet run --project stubs/RankingServer -- 5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class RankingServer
{
    class Entry { public string deviceid, nick, tag; public int points; public long order; }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, List<Entry>> games = new Dictionary<string, List<Entry>>();
    long arrivals;

    public RankingServer(int port) { listener.Prefixes.Add("http://127.0.0.1:" + port + "/"); }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        new RankingServer(port).Start();
        Console.WriteLine("Ranking server stand-in on http://127.0.0.1:" + port + " (set WWW_HOST to this address)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string answer = Answer(context.Request);
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Stop(); }

    string Answer(HttpListenerRequest request)
    {
        if (request.Url.AbsolutePath.EndsWith("checkconnection.php")) return "1";
        if (!request.Url.AbsolutePath.EndsWith("ranking.php")) return string.Empty;
        Dictionary<string, string> form = ReadForm(request);
        string gameid = Field(form, "gameid"), deviceid = Field(form, "deviceid");
        lock (games)
        {
            if (!games.ContainsKey(gameid)) games[gameid] = new List<Entry>();
            List<Entry> entries = games[gameid];
            if (Field(form, "delete") == "1")
            {
                entries.Clear();
                return string.Empty;
            }
            Entry own = entries.FirstOrDefault(e => e.deviceid == deviceid);
            if (Field(form, "send") == "1")
            {
                if (own == null) entries.Add(own = new Entry { deviceid = deviceid, points = int.MinValue, order = arrivals++ });
                own.nick = Field(form, "nick");
                own.tag = Field(form, "tag");
                own.points = Math.Max(own.points, int.Parse(Field(form, "points")));
                return Row(gameid, Ranked(entries), own);
            }
            List<Entry> ranked = Ranked(entries);
            int limit;
            int.TryParse(Field(form, "limit"), out limit);
            List<string> rows = ranked.Take(limit).Select(e => Row(gameid, ranked, e)).ToList();
            if (own != null && ranked.IndexOf(own) >= limit) rows.Add(Row(gameid, ranked, own));
            return string.Join("[!!!]", rows);
        }
    }

    static List<Entry> Ranked(List<Entry> entries) { return entries.OrderByDescending(e => e.points).ThenBy(e => e.order).ToList(); }

    static string Row(string gameid, List<Entry> ranked, Entry e)
    {
        return string.Join("[!]", gameid, e.deviceid, e.nick, e.points, ranked.IndexOf(e) + 1, e.tag);
    }

    static string Field(Dictionary<string, string> form, string name)
    {
        string v;
        return form.TryGetValue(name, out v) ? v : string.Empty;
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in (request.Url.Query.TrimStart('?') + "&" + body).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=');
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
        }
        return form;
    }
}
