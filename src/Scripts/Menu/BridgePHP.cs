/*
 * Sends every request as a form to api.php under server_url through the single Send coroutine.
 * Send counts pending requests for is_loading, parses the JSON answer and calls back only when the
 * status is "ok". Awake reads the URL, and Start chooses an sid by platform and logs in. Login
 * compares the server save with the local one: it either uploads through SaveResults or raises
 * is_need_sync_save_progress, which Update acts on once in the garage main menu. Ratings for
 * survive and halloween levels are parked in the complete_rating fields until Update sees the
 * results window. Scores and achievements also go to Unity's Social API when signed in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

//client of the game's PHP server: log-in, profile, results, saves, ratings and replays
public class BridgePHP : MonoBehaviour {
  public static BridgePHP I;
  public static SN_PLATFORM sn = SN_PLATFORM.GOOGLE_PLAY;
  public static string server_url = string.Empty;
  /// <summary>
  /// Identity sent with every request; StartUser does nothing while it is empty.
  /// </summary>
  public static string sid = string.Empty;
  public static string auth_key = string.Empty;
  public static PlayerProfile player = new PlayerProfile();
  public static string save_json = string.Empty;
  public static string save_time = string.Empty;
  public static Dictionary<string, int> save_keys_and_values = new Dictionary<string, int>();
  /// <summary>
  /// Raised by Login when the server save should be offered, and read by Update.
  /// </summary>
  public static bool is_need_sync_save_progress = false;
  /// <summary>
  /// Sent as force=1 and cleared only after a successful save, so after a failure the next save
  /// tries again.
  /// </summary>
  public static bool is_can_save_lower_progress_to_server = false;
  public static bool is_loading { get { return loading_count > 0; } }
  /// <summary>
  /// Static, so it outlives a destroyed instance; Awake zeroes it for the new one.
  /// </summary>
  private static int loading_count = 0;

  public Transform www_global_loading;
  public float halloween_rating_reload_time = 60f;

  private static string settings_file = "server_settings";
  private static string server_url_env = "GAME_SERVER_URL";
  private static string leaderboard_total_points = "zd2_total_points";
  private static string leaderboard_survive_distance = "zd2_survive_distance";
  /// <summary>
  /// Keeps the sync window to one offer per differing save; Login clears it when it raises the flag
  /// again.
  /// </summary>
  private bool is_sync_window_checked = false;
  /// <summary>
  /// A non-null level means a result is waiting for the results window; exactly one of
  /// complete_rating and complete_rating_error is set with it.
  /// </summary>
  private Level complete_rating_lvl = null;
  private RatingLine[] complete_rating = null;
  private string complete_rating_error = null;

  //answer of the server
  public class ServerAnswer {
    public string status = string.Empty;
    public string error = string.Empty;
    public PlayerProfile player;
    public ServerSave save;
    public RatingLine[] rating;
    public Replay[] replays;
    public Replay replay;
    public int save_stored;
  }

  public class ServerSave {
    public string json = string.Empty;
    public string time = string.Empty;
    public int progress;
  }

  void Awake() {
    I = this;
    loading_count = 0;
    LoadSettings();
  }

  void Start() {
    if (!IsServerAvailable()) {
      return;
    }

    if (sn == SN_PLATFORM.WEBGL_VK || sn == SN_PLATFORM.WEBGL_KONG) {
      //sid and auth_key come from the page of the social network
      if (!string.IsNullOrEmpty(sid) && !string.IsNullOrEmpty(auth_key)) {
        StartUser(WWW_MODE.LOGIN);
      }
    } else if ((sn == SN_PLATFORM.GOOGLE_PLAY || sn == SN_PLATFORM.APP_STORE) && Main.GET_SecurePlayersPrefs("gp_signed_out", 0) == 0) {
      SocialLogin();
    } else {
      sid = SystemInfo.deviceUniqueIdentifier;
      StartUser(WWW_MODE.LOGIN);
    }
  }

  void Update() {
    //a server save that differs is offered in the main menu
    if (is_need_sync_save_progress && !is_sync_window_checked && Menu.I != null && Menu.is_garage && WindowGUI.current == Menu.I.w_main_menu) {
      is_sync_window_checked = true;
      Menu.I.CheckSaveWindow();
    }

    //the rating of a survive or halloween level goes to the results window when it is shown
    if (complete_rating_lvl != null && Menu.I != null && WindowGUI.current == Menu.I.w_complete) {
      // The parked rating is shown only if its level is still current, and it is dropped either
      // way, so a stale result never appears on a later level.
      if (Main.current_level == complete_rating_lvl) {
        if (complete_rating != null) {
          FillCompleteRating(complete_rating, complete_rating_lvl.is_halloween);
        } else {
          Main.SetText(Menu.I.rating_surv_error_label, complete_rating_error, 5f);
        }
      }
      complete_rating_lvl = null;
    }
  }

  private void LoadSettings() {
    string url = string.Empty;
    TextAsset settings = Resources.Load(settings_file) as TextAsset;
    if (settings != null) {
      // Reads lines of the form server_url=value; the last matching line wins, and a non-empty
      // environment variable overrides the file.
      foreach (string line in settings.text.Split('\n')) {
        string l = line.Trim();
        if (l.StartsWith("server_url=")) {
          url = l.Substring("server_url=".Length).Trim();
        }
      }
    }
    string env_url = Environment.GetEnvironmentVariable(server_url_env);
    if (!string.IsNullOrEmpty(env_url)) {
      url = env_url;
    }
    // The trailing slash lets "api.php" be appended as its own path segment.
    if (url != string.Empty && !url.EndsWith("/")) {
      url += "/";
    }
    server_url = url;
    Main.DebugLog("BridgePHP: server " + server_url + ", platform " + sn);
  }

  public static bool IsServerAvailable() {
    // Three platforms never use the server, and an empty URL turns every request off.
    return sn != SN_PLATFORM.PREMIUM_NO_WWW && sn != SN_PLATFORM.WEBGL_PORTALS && sn != SN_PLATFORM.PC_STEAM && server_url != string.Empty;
  }

  #region StartUser
  //LOGIN; REFRESH_PROFILE; SAVE_RESULTS [level [, points, race_time] | [, distance]]; LOAD_HALLOWEEN_RATING level
  public void StartUser(WWW_MODE mode, params object[] args) {
    if (!IsServerAvailable()) {
      return;
    }
    if (string.IsNullOrEmpty(sid)) {
      Main.DebugLogError("BridgePHP: no sid for " + mode);
      return;
    }

    switch (mode) {
      case WWW_MODE.LOGIN:
        StartCoroutine(Login());
        break;

      case WWW_MODE.REFRESH_PROFILE:
        StartCoroutine(RefreshProfile());
        break;

      case WWW_MODE.SAVE_RESULTS:
        // The race time is args[2]; args[1] is not read here. Called with no arguments, as Login
        // does, only the save and the progress are sent.
        Level lvl = args.Length > 0 ? (Level)args[0] : null;
        StartCoroutine(SaveResults(lvl, args.Length > 2 ? (int)args[2] : 0));
        break;

      case WWW_MODE.LOAD_HALLOWEEN_RATING:
        StartCoroutine(LoadHalloweenRating((Level)args[0]));
        break;
    }
  }

  private IEnumerator Login() {
    WWWForm form = NewForm("login");
    form.AddField("name", PlayerName());
    form.AddField("lang", (int)Application.systemLanguage);
    ServerAnswer answer = null;
    // Waits for Send to finish; answer stays null on any transport, parse or status error.
    yield return StartCoroutine(Send(form, (a, text) => answer = a));
    if (answer == null) {
      yield break;
    }

    SetPlayer(answer.player);

    string local_json = Menu.I.GETSaves();
    int local_progress = Achievement.GetCount(1);
    ServerSave server_save = answer.save != null ? answer.save : new ServerSave();
    // The key exists once a first sync has stored this device's save on the server.
    bool is_first_sync = Main.HAS_KeyPlayersPrefs("is_first_sync");

    if (string.IsNullOrEmpty(server_save.json)) {
      //nothing on the server: it gets this device's progress
      Main.SET_SecurePlayersPrefs("is_first_sync", 1);
      StartUser(WWW_MODE.SAVE_RESULTS);
    } else if (server_save.json != local_json && (server_save.progress > local_progress || !is_first_sync)) {
      save_json = server_save.json;
      save_time = server_save.time;
      is_need_sync_save_progress = true;
      is_sync_window_checked = false;
      Main.DebugLog("BridgePHP: server save differs (" + server_save.time + ", progress " + server_save.progress + " / local " + local_progress + ")");
    } else if (server_save.json != local_json) {
      StartUser(WWW_MODE.SAVE_RESULTS);
    }
  }

  private IEnumerator RefreshProfile() {
    WWWForm form = NewForm("profile");
    form.AddField("name", PlayerName());
    form.AddField("lang", (int)Application.systemLanguage);
    ServerAnswer answer = null;
    yield return StartCoroutine(Send(form, (a, text) => answer = a));
    if (answer != null) {
      SetPlayer(answer.player);
    }
  }

  private IEnumerator SaveResults(Level lvl, int race_time) {
    WWWForm form = NewForm("save_results");
    form.AddField("name", PlayerName());
    if (FacebookController.user_id != string.Empty) {
      form.AddField("fb_id", FacebookController.user_id);
    }

    // Random levels send no level fields, only the save and the progress.
    if (lvl != null && !lvl.is_random_lvl) {
      form.AddField("lvl", lvl.id);
      form.AddField("points", lvl.GetCurrentPoints());
      form.AddField("sort", RatingSort(lvl));
      if (lvl.is_survive) {
        form.AddField("distance", lvl.GetDistance());
      }
      if (lvl.is_halloween) {
        form.AddField("pumpkins", lvl.GetPumpkins());
      }
      // A positive race time adds the replay fields.
      if (race_time > 0) {
        form.AddField("time", race_time);
        form.AddField("replay_points", lvl.GetReplayPointsTEMP());
        form.AddField("replay", lvl.GetReplayPathTEMP());
      }
    }

    form.AddField("save", Menu.I.GETSaves());
    form.AddField("progress", Achievement.GetCount(1));
    form.AddField("force", is_can_save_lower_progress_to_server ? 1 : 0);

    bool is_rating_on_complete = lvl != null && (lvl.is_survive || lvl.is_halloween);
    if (is_rating_on_complete) {
      // Clears the results window's rating rows first, so old rows do not show while the request
      // is pending.
      Menu.I.rating_surv_pos.text = Menu.I.rating_surv_name.text = Menu.I.rating_surv_points.text = Menu.I.rating_surv_error_label.text = string.Empty;
      Menu.I.rating_surv_marker.SetActive(false);
    }
    ServerAnswer answer = null;
    string answer_text = string.Empty;
    yield return StartCoroutine(Send(form, (a, text) => { answer = a; answer_text = text; }));

    if (answer == null) {
      // A failure is parked for Update as a translated error; other levels just stop.
      if (is_rating_on_complete) {
        complete_rating = null;
        complete_rating_error = Translate.I.DoTranslate("CONNECTION_ERROR");
        complete_rating_lvl = lvl;
      }
      yield break;
    }

    is_can_save_lower_progress_to_server = false;
    if (answer.save_stored == 1) {
      Main.DebugLog("BridgePHP: progress saved on the server");
    }

    if (is_rating_on_complete && answer.rating != null) {
      if (lvl.is_halloween) {
        // The whole answer text is kept, so the map panel can redraw through FillHalloweenRating
        // without a new request until the reload time passes.
        lvl.halloween_rating = answer_text;
        lvl.halloween_rating_next_time_loading = Time.time + halloween_rating_reload_time;
      }
      complete_rating = answer.rating;
      complete_rating_error = null;
      complete_rating_lvl = lvl;
    }
  }

  private IEnumerator LoadHalloweenRating(Level lvl) {
    Menu.I.halloween_error_label_1.text = string.Empty;
    WWWForm form = RatingForm(lvl, 0);
    string answer_text = null;
    yield return StartCoroutine(Send(form, (a, text) => answer_text = text));

    if (answer_text == null) {
      // The error is shown only if the map is still open on this level.
      if (Main.current_level == lvl && WindowGUI.current == Menu.I.w_map) {
        Main.SetText(Menu.I.halloween_error_label_1, Translate.I.DoTranslate("CONNECTION_ERROR"), 5f);
      }
      yield break;
    }

    lvl.halloween_rating = answer_text;
    lvl.halloween_rating_next_time_loading = Time.time + halloween_rating_reload_time;
    if (Main.current_level == lvl && WindowGUI.current == Menu.I.w_map) {
      FillHalloweenRating(answer_text, true);
    }
  }
  #endregion

  #region Ratings
  //rating_json: the server's answer with the rating of the halloween level
  //is_map_panel: the rating block of the level panel on the map, else the rating block of the results window
  public void FillHalloweenRating(string rating_json, bool is_map_panel) {
    // Takes either the stored answer text or a fresh one; a missing rating is treated as empty.
    ServerAnswer answer = JsonReader.Deserialize<ServerAnswer>(rating_json);
    RatingLine[] rating = answer.rating != null ? answer.rating : new RatingLine[0];
    if (!is_map_panel) {
      FillCompleteRating(rating, true);
      return;
    }

    // Builds parallel columns with one row per line and the last newline trimmed; two rows give
    // "1.\n2." in the position column.
    StringBuilder pos = new StringBuilder(), names = new StringBuilder(), pumpkins = new StringBuilder(), points = new StringBuilder();
    foreach (RatingLine line in rating) {
      pos.Append(line.pos).Append(".\n");
      // The player's own row, flagged by me == 1, is colored.
      names.Append(line.me == 1 ? "<color=#FF6600FF>" + line.name + "</color>" : line.name).Append("\n");
      pumpkins.Append(line.pumpkins).Append("\n");
      points.Append(line.points).Append("\n");
    }
    Menu.I.rating_halloween_pos.text = pos.ToString().TrimEnd('\n');
    Menu.I.rating_halloween_name.text = names.ToString().TrimEnd('\n');
    Menu.I.rating_halloween_pumpkins.text = pumpkins.ToString().TrimEnd('\n');
    Menu.I.rating_halloween_points.text = points.ToString().TrimEnd('\n');
    Menu.I.rating_halloween_name_check.text = player.name;

    if (rating.Length == 0) {
      Main.SetText(Menu.I.halloween_error_label_1, Translate.I.DoTranslate("RATING_EMPTY"), 5f);
    } else {
      Menu.I.halloween_error_label_1.text = string.Empty;
    }
    Menu.I.rating_halloween_block.SetActive(rating.Length > 0);
  }

  private void FillCompleteRating(RatingLine[] rating, bool is_halloween) {
    StringBuilder pos = new StringBuilder(), names = new StringBuilder(), points = new StringBuilder();
    bool is_me_in_rating = false;
    foreach (RatingLine line in rating) {
      pos.Append(line.pos).Append(".\n");
      names.Append(line.name).Append("\n");
      // The third column shows pumpkins for halloween and distance otherwise; the marker turns on
      // if any row is the player's.
      points.Append(is_halloween ? line.pumpkins : line.distance).Append("\n");
      is_me_in_rating |= line.me == 1;
    }
    Menu.I.rating_surv_pos.text = pos.ToString().TrimEnd('\n');
    Menu.I.rating_surv_name.text = names.ToString().TrimEnd('\n');
    Menu.I.rating_surv_points.text = points.ToString().TrimEnd('\n');
    Menu.I.rating_surv_marker.SetActive(is_me_in_rating);
    if (rating.Length == 0) {
      Main.SetText(Menu.I.rating_surv_error_label, Translate.I.DoTranslate("RATING_EMPTY"), 5f);
    } else {
      Menu.I.rating_surv_error_label.text = string.Empty;
    }
  }

  //survive levels are rated by distance, halloween ones by pumpkins, the others by points
  public static string RatingSort(Level lvl) {
    if (lvl.is_survive) {
      return "distance";
    }
    if (lvl.is_halloween) {
      return "pumpkins";
    }
    return "points";
  }

  //segment: 0 - world, 1 - the player's country
  public IEnumerator LoadRating(Level lvl, int segment, Action<RatingLine[]> on_loaded, Action<string> on_error) {
    ServerAnswer answer = null;
    string error = null;
    // Exactly one callback runs; on_error gets Send's error text.
    yield return StartCoroutine(Send(RatingForm(lvl, segment), (a, text) => answer = a, e => error = e));
    if (answer != null) {
      on_loaded(answer.rating != null ? answer.rating : new RatingLine[0]);
    } else {
      on_error(error);
    }
  }

  private WWWForm RatingForm(Level lvl, int segment) {
    WWWForm form = NewForm("rating");
    form.AddField("lvl", lvl.id);
    form.AddField("sort", RatingSort(lvl));
    form.AddField("segment", segment);
    return form;
  }
  #endregion

  #region Replays
  //friends_ids: social ids of the friends, null - everybody
  public IEnumerator LoadReplays(Level lvl, List<string> friends_ids, Action<Replay[]> on_loaded, Action<string> on_error) {
    WWWForm form = NewForm("replays");
    form.AddField("lvl", lvl.id);
    if (friends_ids != null) {
      // Ids are sent comma-joined; without this field the server gets no friends filter.
      form.AddField("friends", string.Join(",", friends_ids.ToArray()));
    }
    ServerAnswer answer = null;
    string error = null;
    yield return StartCoroutine(Send(form, (a, text) => answer = a, e => error = e));
    if (answer != null) {
      on_loaded(answer.replays != null ? answer.replays : new Replay[0]);
    } else {
      on_error(error);
    }
  }

  public IEnumerator LoadReplay(Replay replay, Action<Replay> on_loaded, Action<string> on_error) {
    WWWForm form = NewForm("replay");
    form.AddField("id", replay.id);
    ServerAnswer answer = null;
    string error = null;
    yield return StartCoroutine(Send(form, (a, text) => answer = a, e => error = e));
    // An ok answer without a replay also goes to on_error, with a null error.
    if (answer != null && answer.replay != null) {
      on_loaded(answer.replay);
    } else {
      on_error(error);
    }
  }
  #endregion

  #region Game services
  public void ReportScoreAll(int best_distance) {
    // Nothing is reported unless the social user is signed in.
    if (!Social.localUser.authenticated) {
      return;
    }
    Social.ReportScore(Level.GrandTotalPoints(), leaderboard_total_points, success => Main.DebugLog("ReportScore total points: " + success));
    if (best_distance > 0) {
      // The distance board is updated only for a positive distance.
      Social.ReportScore(best_distance, leaderboard_survive_distance, success => Main.DebugLog("ReportScore distance: " + success));
    }
  }

  public void SyncAchievements() {
    if (!Social.localUser.authenticated) {
      return;
    }
    foreach (Achievement ach in Menu.I.achievements) {
      if (ach.status) {
        // The lowercased name of the id gets a prefix; an id printing as GHOST_WINS gives
        // zd2_ghost_wins. Only unlocked achievements are reported, at 100 percent.
        string ach_id = "zd2_" + ach.id.ToString().ToLower();
        Social.ReportProgress(ach_id, 100.0, success => Main.DebugLog("ReportProgress " + ach_id + ": " + success));
      }
    }
  }

  public void SocialLogin() {
    Social.localUser.Authenticate(success => {
      Main.DebugLog("SocialLogin: " + success);
      // On success the sign-out flag is cleared and the social id becomes sid. On failure an
      // existing sid is kept, else the device identifier is used.
      if (success) {
        Main.DELETE_KeyPlayerPrefs("gp_signed_out");
        sid = Social.localUser.id;
      } else if (string.IsNullOrEmpty(sid)) {
        sid = SystemInfo.deviceUniqueIdentifier;
      }
      // A failed sign-in still logs in when no profile name is known yet.
      if (success || string.IsNullOrEmpty(player.name)) {
        StartUser(WWW_MODE.LOGIN);
      }
      if (WindowGUI.current == Menu.I.w_settings) {
        Menu.I.GooglePlayServiceToggle();
      }
    });
  }

  public void GooglePlaySignOut() {
    // Only the flag is stored; Start then skips social sign-in on later launches.
    Main.SET_SecurePlayersPrefs("gp_signed_out", 1);
    Main.DebugLog("GooglePlaySignOut");
    if (WindowGUI.current == Menu.I.w_settings) {
      Menu.I.GooglePlayServiceToggle();
    }
  }
  #endregion

  #region Requests
  /// <summary>
  /// Every request carries the action, the platform number, sid and auth_key.
  /// </summary>
  private WWWForm NewForm(string action) {
    WWWForm form = new WWWForm();
    form.AddField("action", action);
    form.AddField("sn", (int)sn);
    form.AddField("sid", sid);
    form.AddField("auth_key", auth_key);
    return form;
  }

  private string PlayerName() {
    return Social.localUser.authenticated ? Social.localUser.userName : string.Empty;
  }

  private void SetPlayer(PlayerProfile profile) {
    // A missing profile leaves the current player unchanged.
    if (profile == null) {
      return;
    }
    player = profile;
    Menu.I.user_name_label.text = player.name;
    Main.DebugLog("BridgePHP: player " + player.id + " \"" + player.name + "\", country " + player.country_id);
  }

  //on_answer gets the answer and its text
  private IEnumerator Send(WWWForm form, Action<ServerAnswer, string> on_answer, Action<string> on_error = null) {
    loading_count++;
    WWW www = new WWW(server_url + "api.php", form);
    yield return www;
    // Decremented after the wait, so is_loading stays true for the whole request.
    loading_count--;

    string error = www.error;
    ServerAnswer answer = null;
    // A transport error skips parsing. A status other than "ok" turns into the server's error
    // text, and a parse exception into its message.
    if (string.IsNullOrEmpty(error)) {
      try {
        answer = JsonReader.Deserialize<ServerAnswer>(www.text);
        if (answer == null || answer.status != "ok") {
          error = answer != null ? answer.error : "empty answer";
          answer = null;
        }
      } catch (Exception e) {
        error = e.Message;
        answer = null;
      }
    }

    // Either on_answer runs with the parsed answer and the raw text, or the error is logged and
    // passed to on_error if one was given.
    if (answer != null) {
      on_answer(answer, www.text);
    } else {
      Main.DebugLogError("BridgePHP: " + www.url + " - " + error);
      if (on_error != null) {
        on_error(error);
      }
    }
    // Disposed after the callbacks, which have already taken the text.
    www.Dispose();
  }
  #endregion
}
