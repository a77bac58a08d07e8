// Stand-in of the game's PHP server: a plain HTTP server on 127.0.0.1 that keeps players, results, replays and saves in a JSON file and answers the game's form posts in JSON.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class PhpServer {
  private static readonly object state_lock = new object();
  private static HttpListener listener;
  private static Thread listener_thread;
  private static ServerData data = new ServerData();
  private static string data_file;
  private static readonly JsonSerializerOptions json_options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

  public static bool is_running { get { return listener != null && listener.IsListening; } }
  public static int port { get; private set; }
  public static string url { get { return "http://127.0.0.1:" + port + "/"; } }

  // Listens on http://127.0.0.1:port/, with the data kept in data_file (no players yet when there is none).
  public static void Start(int port, string data_file) {
    Stop();
    lock (state_lock) {
      PhpServer.data_file = data_file;
      data = File.Exists(data_file) ? JsonSerializer.Deserialize<ServerData>(File.ReadAllText(data_file), json_options) : new ServerData();
    }
    PhpServer.port = port;
    listener = new HttpListener();
    listener.Prefixes.Add(url);
    listener.Start();
    HttpListener current = listener;
    listener_thread = new Thread(() => Listen(current)) { IsBackground = true, Name = "PhpServer" };
    listener_thread.Start();
    Console.WriteLine("[PhpServer] listening on " + url);
  }

  public static void Stop() {
    if (listener == null) return;
    HttpListener old = listener;
    listener = null;
    try {
      old.Stop();
      old.Close();
    } catch (Exception) {
    }
    if (listener_thread != null && listener_thread != Thread.CurrentThread) listener_thread.Join(2000);
    listener_thread = null;
    Console.WriteLine("[PhpServer] stopped");
  }

  private static void Listen(HttpListener l) {
    while (l.IsListening) {
      HttpListenerContext context;
      try {
        context = l.GetContext();
      } catch (Exception) {
        return;
      }
      ThreadPool.QueueUserWorkItem(_ => Answer(context, l));
    }
  }

  // A request that a stopped server took is answered with an error and leaves the running server's data alone.
  private static void Answer(HttpListenerContext context, HttpListener l) {
    int status = 200;
    string body;
    try {
      NameValueCollection form = ReadForm(context.Request);
      string action = form["action"] ?? string.Empty;
      Dictionary<string, object> answer;
      lock (state_lock) {
        answer = l == listener ? Handle(action, form) : Error("server stopped");
        if (answer == null) {
          status = 400;
          answer = Error("unknown action: " + action);
        }
      }
      body = JsonSerializer.Serialize(answer, json_options);
      Console.WriteLine("[PhpServer] " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " action=" + action + " -> " + status);
    } catch (Exception e) {
      status = 500;
      body = JsonSerializer.Serialize(Error(e.Message), json_options);
      Console.WriteLine("[PhpServer] error: " + e.Message);
    }
    try {
      byte[] bytes = Encoding.UTF8.GetBytes(body);
      context.Response.StatusCode = status;
      context.Response.ContentType = "application/json; charset=utf-8";
      context.Response.ContentLength64 = bytes.Length;
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
      context.Response.OutputStream.Close();
    } catch (Exception) {
    }
  }

  private static NameValueCollection ReadForm(HttpListenerRequest request) {
    NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
    if (request.HasEntityBody) {
      string body;
      using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
        body = reader.ReadToEnd();
      }
      NameValueCollection posted = HttpUtility.ParseQueryString(body);
      foreach (string key in posted.AllKeys) {
        if (key != null) form[key] = posted[key];
      }
    }
    return form;
  }

  private static Dictionary<string, object> Handle(string action, NameValueCollection form) {
    switch (action) {
      case "login":
        return Login(form);
      case "profile":
        return Profile(form);
      case "save_results":
        return SaveResults(form);
      case "rating":
        return Rating(form);
      case "replays":
        return Replays(form);
      case "replay":
        return Replay(form);
    }
    return null;
  }

  #region Actions
  // A player is known by platform and sid; the first log-in registers them.
  private static Dictionary<string, object> Login(NameValueCollection form) {
    string sid = form["sid"];
    if (string.IsNullOrEmpty(sid)) return Error("no sid");
    Player player = FindPlayer(form);
    if (player == null) {
      player = new Player();
      player.id = ++data.last_player_id;
      player.sn = Int(form, "sn");
      player.sid = sid;
      player.name = "Player " + player.id;
      data.players.Add(player);
    }
    UpdatePlayer(player, form);
    Dictionary<string, object> answer = Ok();
    answer["player"] = PlayerInfo(player);
    answer["save"] = new Dictionary<string, object> {
      { "json", player.save_json },
      { "time", player.save_time },
      { "progress", player.save_progress }
    };
    Write();
    return answer;
  }

  private static Dictionary<string, object> Profile(NameValueCollection form) {
    Player player = FindPlayer(form);
    if (player == null) return Error("unknown player");
    UpdatePlayer(player, form);
    Write();
    Dictionary<string, object> answer = Ok();
    answer["player"] = PlayerInfo(player);
    return answer;
  }

  // Keeps the best result of a level, the fastest replay and the save. A save with less progress than the kept one is refused unless forced.
  private static Dictionary<string, object> SaveResults(NameValueCollection form) {
    Player player = FindPlayer(form);
    if (player == null) return Error("unknown player");
    UpdatePlayer(player, form);
    Dictionary<string, object> answer = Ok();

    int lvl = Int(form, "lvl", -1);
    if (lvl >= 0) {
      Result result = data.results.FirstOrDefault(r => r.player_id == player.id && r.lvl == lvl);
      if (result == null) {
        result = new Result { player_id = player.id, lvl = lvl };
        data.results.Add(result);
      }
      result.points = Math.Max(result.points, Int(form, "points"));
      result.distance = Math.Max(result.distance, Int(form, "distance"));
      result.pumpkins = Math.Max(result.pumpkins, Int(form, "pumpkins"));

      int time = Int(form, "time");
      string path = form["replay"];
      if (time > 0 && !string.IsNullOrEmpty(path)) {
        ReplayData replay = data.replays.FirstOrDefault(r => r.player_id == player.id && r.lvl == lvl);
        if (replay == null || time < replay.time) {
          if (replay == null) {
            replay = new ReplayData { id = ++data.last_replay_id, player_id = player.id, lvl = lvl };
            data.replays.Add(replay);
          }
          replay.time = time;
          replay.points = Int(form, "replay_points", Int(form, "points"));
          replay.path = path;
        }
      }
      answer["rating"] = RatingRows(player, lvl, form["sort"], 0);
    }

    string save = form["save"];
    bool is_save_stored = false;
    if (!string.IsNullOrEmpty(save)) {
      int progress = Int(form, "progress");
      if (Int(form, "force") == 1 || string.IsNullOrEmpty(player.save_json) || progress >= player.save_progress) {
        player.save_json = save;
        player.save_progress = progress;
        player.save_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        is_save_stored = true;
      }
    }
    answer["save_stored"] = is_save_stored ? 1 : 0;
    Write();
    return answer;
  }

  // segment 0: the world; segment 1: the players of the asking player's country.
  private static Dictionary<string, object> Rating(NameValueCollection form) {
    Player player = FindPlayer(form);
    int lvl = Int(form, "lvl", -1);
    if (lvl < 0) return Error("no lvl");
    Dictionary<string, object> answer = Ok();
    answer["rating"] = RatingRows(player, lvl, form["sort"], Int(form, "segment"));
    return answer;
  }

  // The fastest replays of a level; with "friends" (a comma list of social ids) only those players' replays.
  private static Dictionary<string, object> Replays(NameValueCollection form) {
    int lvl = Int(form, "lvl", -1);
    if (lvl < 0) return Error("no lvl");
    IEnumerable<ReplayData> replays = data.replays.Where(r => r.lvl == lvl);
    string friends = form["friends"];
    if (friends != null) {
      HashSet<string> friend_ids = new HashSet<string>(friends.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
      replays = replays.Where(r => {
        Player p = PlayerById(r.player_id);
        return p != null && !string.IsNullOrEmpty(p.fb_id) && friend_ids.Contains(p.fb_id);
      });
    }
    List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
    foreach (ReplayData r in replays.OrderBy(r => r.time).ThenBy(r => r.id).Take(10)) {
      Player owner = PlayerById(r.player_id);
      rows.Add(new Dictionary<string, object> {
        { "id", r.id },
        { "name", owner != null ? owner.name : string.Empty },
        { "time", r.time },
        { "points", r.points }
      });
    }
    Dictionary<string, object> answer = Ok();
    answer["replays"] = rows;
    return answer;
  }

  private static Dictionary<string, object> Replay(NameValueCollection form) {
    int id = Int(form, "id");
    ReplayData r = data.replays.FirstOrDefault(x => x.id == id);
    if (r == null) return Error("unknown replay");
    Player owner = PlayerById(r.player_id);
    Dictionary<string, object> answer = Ok();
    answer["replay"] = new Dictionary<string, object> {
      { "id", r.id },
      { "name", owner != null ? owner.name : string.Empty },
      { "time", r.time },
      { "points", r.points },
      { "path", r.path }
    };
    return answer;
  }
  #endregion

  #region Helpers
  // The ten best of a level (by "distance", "pumpkins" or "points"), and the asking player's own row when they are further down.
  private static List<Dictionary<string, object>> RatingRows(Player player, int lvl, string sort, int segment) {
    IEnumerable<Result> results = data.results.Where(r => r.lvl == lvl && Score(r, sort) > 0);
    if (segment == 1 && player != null) {
      results = results.Where(r => {
        Player p = PlayerById(r.player_id);
        return p != null && p.country_id == player.country_id;
      });
    }
    List<Result> ordered = results.OrderByDescending(r => Score(r, sort)).ThenByDescending(r => r.points).ThenBy(r => r.player_id).ToList();
    List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
    for (int i = 0; i < ordered.Count; i++) {
      bool is_me = player != null && ordered[i].player_id == player.id;
      if (i < 10 || is_me) {
        Player p = PlayerById(ordered[i].player_id);
        rows.Add(new Dictionary<string, object> {
          { "pos", i + 1 },
          { "name", p != null ? p.name : string.Empty },
          { "points", ordered[i].points },
          { "distance", ordered[i].distance },
          { "pumpkins", ordered[i].pumpkins },
          { "me", is_me ? 1 : 0 }
        });
      }
    }
    return rows;
  }

  private static long Score(Result r, string sort) {
    switch (sort) {
      case "distance":
        return r.distance;
      case "pumpkins":
        return (long)r.pumpkins * 1000000L + r.points;
    }
    return r.points;
  }

  // Players are grouped into countries by the language they play in: country_id = lang + 1.
  private static void UpdatePlayer(Player player, NameValueCollection form) {
    string name = form["name"];
    if (!string.IsNullOrEmpty(name)) player.name = name;
    string fb_id = form["fb_id"];
    if (!string.IsNullOrEmpty(fb_id)) player.fb_id = fb_id;
    if (!string.IsNullOrEmpty(form["lang"])) player.country_id = Int(form, "lang") + 1;
  }

  private static Dictionary<string, object> PlayerInfo(Player player) {
    return new Dictionary<string, object> {
      { "id", player.id },
      { "name", player.name },
      { "country_id", player.country_id }
    };
  }

  private static void Write() {
    File.WriteAllText(data_file, JsonSerializer.Serialize(data, json_options));
  }

  private static Player FindPlayer(NameValueCollection form) {
    string sid = form["sid"];
    int sn = Int(form, "sn");
    return data.players.FirstOrDefault(p => p.sid == sid && p.sn == sn);
  }

  private static Player PlayerById(int id) {
    return data.players.FirstOrDefault(p => p.id == id);
  }

  private static int Int(NameValueCollection form, string key, int default_value = 0) {
    int value;
    return int.TryParse(form[key], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : default_value;
  }

  private static Dictionary<string, object> Ok() {
    return new Dictionary<string, object> { { "status", "ok" } };
  }

  private static Dictionary<string, object> Error(string message) {
    return new Dictionary<string, object> { { "status", "error" }, { "error", message } };
  }
  #endregion

  #region Data
  public class ServerData {
    public int last_player_id;
    public int last_replay_id;
    public List<Player> players = new List<Player>();
    public List<Result> results = new List<Result>();
    public List<ReplayData> replays = new List<ReplayData>();
  }

  public class Player {
    public int id;
    public int sn;
    public string sid = string.Empty;
    public string fb_id = string.Empty;
    public string name = string.Empty;
    public int country_id;
    public string save_json = string.Empty;
    public string save_time = string.Empty;
    public int save_progress;
  }

  public class Result {
    public int player_id;
    public int lvl;
    public int points;
    public int distance;
    public int pumpkins;
  }

  public class ReplayData {
    public int id;
    public int player_id;
    public int lvl;
    public int time;
    public int points;
    public string path = string.Empty;
  }
  #endregion
}
