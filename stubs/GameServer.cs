// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 that keeps its players in memory
// and answers ApiManager's calls in Response's JSON shape (apiVersion, task, error, data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameServer
{
    public string AppVersion = "1.0.0";
    public double TokenSeconds = 3600;
    public readonly int Port;
    // Where the players are kept between runs; null keeps them in memory only.
    public string DataFile;
    // The server takes no new players.
    public bool RegisterClosed;
    // A page that a proxy answers in the server's place; null lets the server answer.
    public string Page;

    class Player
    {
        public string Nickname, AccessToken, RefreshToken, FacebookId;
        public DateTime Issued;
        public double Gold;
        public int Score = 1, Floos;
        public JObject Items = new JObject();
    }

    static readonly string[] itemNames = { "cannon_1", "cannon_2", "cannon_3", "cannon_4", "cannon_ultimate" };
    static readonly string[] propNames = { "damage", "critical_damage", "critical_chance", "cooldown" };
    readonly List<Player> players = new List<Player>();
    readonly HttpListener listener = new HttpListener();

    public GameServer(int port = 0)
    {
        if (port == 0)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        Port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public string Uri { get { return "http://127.0.0.1:" + Port + "/clrf/api"; } }

    public void Start()
    {
        if (File.Exists(DataFile)) players.AddRange(JsonConvert.DeserializeObject<List<Player>>(File.ReadAllText(DataFile)));
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                try { lock (players) Answer(context); }
                catch (Exception) { context.Response.StatusCode = 400; context.Response.Close(); }
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() { listener.Stop(); }

    void Answer(HttpListenerContext context)
    {
        if (Page != null)
        {
            byte[] page = Encoding.UTF8.GetBytes(Page);
            context.Response.OutputStream.Write(page, 0, page.Length);
            context.Response.Close();
            return;
        }
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        string node = path.Substring(path.IndexOf("/v1") + 3);
        string text = new StreamReader(request.InputStream).ReadToEnd();
        JObject body = text.StartsWith("{") ? JObject.Parse(text) : new JObject();
        int status = 200;
        JObject answer;
        Player player = players.FirstOrDefault(p => p.AccessToken == request.Headers["Authorization"]);
        bool open = node == "/app/ping" || node == "/app/infos" || node == "/player/register" || node == "/player/refresh_token" || node == "/leaderboard";

        if (!open && (player == null || (DateTime.Now - player.Issued).TotalSeconds > TokenSeconds))
            answer = Error(401, player == null ? 401001 : 401003, player == null ? "unknown token" : "token expired");
        else if (node == "/app/ping" || node == "/app/infos")
            answer = Ok(node, new JObject { ["appVersion"] = new JObject { ["android"] = AppVersion, ["ios"] = AppVersion } });
        else if (node == "/player/register" && RegisterClosed)
            answer = Error(400, 400003, "registration closed");
        else if (node == "/player/register")
        {
            player = new Player { Nickname = "Player" + (players.Count + 1) };
            foreach (string name in itemNames)
                player.Items[name] = new JObject { ["isLocked"] = true, ["props"] = new JObject(propNames.Select(p => new JProperty(p, 1))) };
            players.Add(player);
            answer = Ok(node, Value(Login(player)));
        }
        else if (node == "/player/refresh_token")
        {
            player = players.FirstOrDefault(p => p.RefreshToken == (string)body["refresh_token"]);
            answer = player == null ? Error(401, 401002, "unknown refresh token") : Ok(node, Value(Login(player)));
        }
        else if (node == "/player/infos")
            answer = Ok(node, Value(player));
        else if (node == "/player/nickname")
        {
            string nickname = (string)body["nickname"];
            if (players.Any(p => p != player && p.Nickname == nickname))
            {
                status = 400;
                answer = Error(400, 400001, "nickname taken");
            }
            else
            {
                player.Nickname = nickname;
                answer = Ok(node, Value(player));
            }
        }
        else if (node == "/player/sync")
        {
            player.Gold = (double?)body["gold"] ?? player.Gold;
            player.Score = (int?)body["score"] ?? player.Score;
            if (body["items"] is JObject items) player.Items = items;
            answer = Ok(node, Value(player));
        }
        else if (node == "/player/connect")
        {
            string id = (string)body["id_code"];
            Player linked = players.FirstOrDefault(p => p.FacebookId == id);
            if (string.IsNullOrEmpty(id))
            {
                status = 400;
                answer = Error(400, 400002, "no id_code");
            }
            else if (linked == null)
            {
                player.FacebookId = id;
                answer = Ok("Connection", Value(player));
            }
            else
            {
                JObject value = Value(linked == player ? player : Login(linked));
                value["player"]["merged"] = linked == player;
                answer = Ok("Login", value);
            }
        }
        else if (node == "/item/buy")
        {
            if (player.Items[(string)body["name"] ?? ""] is JObject item) item["isLocked"] = false;
            answer = Ok(node, Value(player));
        }
        else if (node == "/player/buy_floos")
        {
            player.Floos += (int?)body["quantity"] ?? 0;
            answer = Ok(node, Value(player));
            answer["data"]["balance"] = player.Floos;
            answer["data"]["currency"] = "floos";
        }
        else if (node == "/leaderboard")
        {
            int index = int.Parse(request.QueryString["page_index"] ?? "0"), size = int.Parse(request.QueryString["page_size"] ?? "10");
            List<Player> ranked = players.OrderByDescending(p => p.Score).ThenByDescending(p => p.Gold).ToList();
            answer = Ok(node, new JObject());
            answer["data"]["items"] = new JArray(ranked.Skip(index * size).Take(size).Select(p => new JObject { ["nickname"] = p.Nickname, ["score"] = p.Score, ["rank"] = ranked.IndexOf(p) + 1 }));
            answer["data"]["pageIndex"] = index;
            answer["data"]["pageSize"] = size;
            answer["data"]["totalItems"] = ranked.Count;
            answer["data"]["totalPages"] = (ranked.Count + size - 1) / size;
        }
        else
        {
            status = 404;
            answer = Error(404, 404000, "no node " + node);
        }

        if (DataFile != null) File.WriteAllText(DataFile, JsonConvert.SerializeObject(players));
        byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    Player Login(Player player)
    {
        player.AccessToken = Guid.NewGuid().ToString("N");
        player.RefreshToken = player.RefreshToken ?? Guid.NewGuid().ToString("N");
        player.Issued = DateTime.Now;
        return player;
    }

    JObject Value(Player player)
    {
        return new JObject
        {
            ["nickname"] = player.Nickname,
            ["gold"] = player.Gold,
            ["score"] = player.Score,
            ["floos"] = player.Floos,
            ["accessToken"] = player.AccessToken,
            ["refreshToken"] = player.RefreshToken,
            ["player"] = new JObject { ["merged"] = false, ["nickname"] = player.Nickname },
            ["items"] = new JArray(itemNames.Select(name => new JObject
            {
                ["name"] = name,
                ["isLocked"] = player.Items[name]?["isLocked"] ?? true,
                ["props"] = new JArray(propNames.Select(p => new JObject { ["name"] = p, ["level"] = player.Items[name]?["props"]?[p] ?? 1 })),
            })),
        };
    }

    static JObject Ok(string label, JObject value)
    {
        return Answer(label, new JObject { ["code"] = 0, ["subCode"] = 0, ["description"] = "" }, new JObject { ["value"] = value });
    }

    static JObject Error(int code, int subCode, string description)
    {
        return Answer("error", new JObject { ["code"] = code, ["subCode"] = subCode, ["description"] = description }, new JObject());
    }

    static JObject Answer(string label, JObject error, JObject data)
    {
        return new JObject
        {
            ["apiVersion"] = "1.0",
            ["task"] = new JObject { ["label"] = label, ["status"] = 1, ["progress"] = 100 },
            ["error"] = error,
            ["data"] = data,
        };
    }
}
