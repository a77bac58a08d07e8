/*
 * Holds game-wide state as statics and scene asset references on the single instance Main.I. It
 * also offers helpers the other scripts use for logging, saving, scene loading, text wrapping,
 * audio fading and analytics. Integer saves go through SET_/GET_SecurePlayersPrefs, which keep a
 * short MD5-based check string next to each value and return the caller's default when the check
 * fails. Rejected keys build up in analytics_log_state and are sent with the next analytics event.
 * Awake sets I, start_realtime and current_car_id, so it must run before anything reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {

  public static Main I;

  #region State
  public static Level current_level;
  public static int current_car_id = 0;
  public static int current_level_clicks = 0;
  public static GameObject instance_car;
  public static Transform instance_projector;
  public static float start_realtime;
  public static float aspect_ratio = 16f / 9f;
  public static GFX GraphicsQuality = GFX.HIGH;
  #endregion

  #region Flags
  public static bool isSound = true;
  public static bool isMusic = true;
  public static bool isTouch = true;
  public static bool isJoystick = false;
  public static bool isFPS = false;
  public static bool isLogs = false;
  public static bool isTiltWithButtons = false;
  public static bool isCaptureVideo = false;
  public static bool isBlockInputThenLoadingLevel = false;
  public static bool allow_to_show_hint_on_gameover = false;
  public static string analytics_log_state = string.Empty;

  public static bool isShowGDPR {
    // The GDPR screen is due until 'gdpr' is stored as a valid nonzero value.
    get { return GET_SecurePlayersPrefs("gdpr", 0) == 0; }
  }
  #endregion

  #region Assets
  [Header("Cars")]
  public Car[] cars;

  [Header("Effects")]
  public GameObject wheels_dust;
  public Color color_desert_and_forest, color_city, color_winter;
  public GameObject projector;
  public GameObject magnet_effect;
  public GameObject bullet_trail, bullet_impact_ground;
  public GameObject blood_small, blood_big;
  public GameObject expl_very_small_fast, expl_very_big_fast, expl_plus_small, expl_plus_big, expl_big;
  public GameObject[] zombie_parts_array;
  public GameObject pumpkin_crush;
  public GameObject wood_box_smoke;
  public objDestructorHints hp_damage_prefab;
  public LayerMask fire_layers;

  [Header("Materials")]
  public Material gameplay_gui_default, gameplay_gui_anim;
  public Material ghost_car;
  public Material crashed_car;
  #endregion

  /// <summary>
  /// Part of every check input. Changing it invalidates every stored check, so all secure values
  /// fall back to their defaults.
  /// </summary>
  private const string secure_salt = "zd_garage_7f3a";
  private const string secure_check_suffix = "_chk";
  /// <summary>
  /// The on-screen log keeps only the newest 30 lines.
  /// </summary>
  private const int max_logs_lines = 30;

  void Awake() {
    I = this;
    start_realtime = Time.realtimeSinceStartup;
    // Clamped so that a saved id past the end of cars, such as 7 with 5 cars, selects car 4 and
    // Car.Current stays in range.
    current_car_id = Mathf.Clamp(Car.GetLastCarID(), 0, cars.Length - 1);
    UpdateAspectRatio();
  }

  void Start() {
    // Ads are initialised only when the menu and its ad controller both exist.
    if (Menu.I != null && Menu.I.adv_contoller != null) {
      Menu.I.adv_contoller.UnityAdsInit();
    }
  }

  #region Logs
  public static void DebugLog(object message) {
    Debug.Log(message);
    ShowInTestLogs(message);
  }

  public static void DebugLogError(object message) {
    Debug.LogError(message);
    ShowInTestLogs("<color=#FF4040FF>" + message + "</color>");
  }

  private static void ShowInTestLogs(object message) {
    // The line is dropped unless logging is on and the menu's log text exists.
    if (!isLogs || Menu.I == null || Menu.I.test_logs == null) {
      return;
    }
    List<string> lines = Menu.I.test_logs_list;
    lines.Add(message == null ? "null" : message.ToString());
    if (lines.Count > max_logs_lines) {
      // With 33 lines, the oldest 3 are removed.
      lines.RemoveRange(0, lines.Count - max_logs_lines);
    }
    Menu.I.test_logs.text = string.Join("\n", lines.ToArray());
    if (!Menu.I.test_logs.gameObject.activeSelf) {
      Menu.I.test_logs.gameObject.SetActive(true);
    }
  }
  #endregion

  #region PlayerPrefs
  private static string SecureCheck(string key, int value) {
    using (MD5 md5 = MD5.Create()) {
      // The check input is the key, the value and the salt joined by '|'. The first 8 bytes of the
      // hash become 16 hex characters.
      byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key + "|" + value + "|" + secure_salt));
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < 8; i++) {
        sb.Append(hash[i].ToString("x2"));
      }
      return sb.ToString();
    }
  }

  public static void SET_SecurePlayersPrefs(string key, int value) {
    PlayerPrefs.SetInt(key, value);
    // The check is stored under the key plus '_chk', so every secure value uses two PlayerPrefs
    // entries.
    PlayerPrefs.SetString(key + secure_check_suffix, SecureCheck(key, value));
  }

  public static int GET_SecurePlayersPrefs(string key, int default_value) {
    // A key that was never set returns the default without checking anything.
    if (!PlayerPrefs.HasKey(key)) {
      return default_value;
    }
    int value = PlayerPrefs.GetInt(key, default_value);
    // A value written by plain PlayerPrefs, or changed outside SET_SecurePlayersPrefs, fails here
    // because its check is missing or differs.
    if (PlayerPrefs.GetString(key + secure_check_suffix, string.Empty) != SecureCheck(key, value)) {
      // Builds a comma-separated list of rejected keys; the next AnalyticsEvent sends it and
      // clears it.
      analytics_log_state += (analytics_log_state.Length > 0 ? "," : string.Empty) + key;
      DebugLogError("PlayerPrefs: wrong check for '" + key + "', default value is used.");
      return default_value;
    }
    return value;
  }

  public static int GET_NormalPlayersPrefsInt(string key, int default_value) {
    // Reads with no check, so a value written by the secure setter reads back here too.
    return PlayerPrefs.GetInt(key, default_value);
  }

  public static void SET_NormalPlayersPrefsString(string key, string value) {
    PlayerPrefs.SetString(key, value);
  }

  public static bool HAS_KeyPlayersPrefs(string key) {
    return PlayerPrefs.HasKey(key);
  }

  public static void DELETE_KeyPlayerPrefs(string key) {
    PlayerPrefs.DeleteKey(key);
    // Also removes the '_chk' entry, so deleting a secure key leaves nothing behind; for plain
    // keys the second delete finds nothing.
    PlayerPrefs.DeleteKey(key + secure_check_suffix);
  }

  public static void DELETE_ALLPlayerPrefs() {
    PlayerPrefs.DeleteAll();
    PlayerPrefs.Save();
  }
  #endregion

  #region Scenes
  public static void LoadLevel(string scene_name, bool is_after_loader) {
    // Set before loading so input is blocked while the scene changes.
    isBlockInputThenLoadingLevel = true;
    DebugLog("LoadLevel: " + scene_name);
    // Falls back to an immediate load when no Main instance exists to run the coroutine.
    if (is_after_loader && I != null) {
      I.StartCoroutine(I.LoadLevelAfterLoader(scene_name));
    } else {
      SceneManager.LoadScene(scene_name);
    }
  }

  private IEnumerator LoadLevelAfterLoader(string scene_name) {
    //the loader window is drawn before the scene is loaded
    yield return new WaitForEndOfFrame();
    SceneManager.LoadScene(scene_name);
  }

  public void CheckDeadMoroz() {
    GameObject dead_moroz = GameObject.Find("dead_moroz");
    if (dead_moroz != null) {
      DateTime now = DateTime.Now;
      // True from 15 December through 15 January inclusive. For example, 20 December and 10
      // January both show the object, and 16 January hides it.
      bool is_new_year = (now.Month == 12 && now.Day >= 15) || (now.Month == 1 && now.Day <= 15);
      dead_moroz.SetActive(is_new_year);
    }
  }
  #endregion

  #region Screen and GUI
  public static void UpdateAspectRatio() {
    float w = Screen.width, h = Screen.height;
    if (w > 0 && h > 0) {
      // Divides the longer side by the shorter, so portrait and landscape give the same ratio;
      // 1080x1920 gives about 1.78. A zero size keeps the previous value.
      aspect_ratio = Mathf.Max(w, h) / Mathf.Min(w, h);
    }
  }

  /// <summary>
  /// Wraps words into rows by measuring the rendered text. Each word is appended, and if the
  /// renderer's half-width then exceeds row_limit, the rows built so far end with a newline and the
  /// word starts a new row. Without a Renderer, the text is set unwrapped.
  /// </summary>
  public static void SetText(TextMesh tm, string text, float row_limit) {
    Renderer ren = tm.GetComponent<Renderer>();
    if (ren == null) {
      tm.text = text;
      return;
    }
    string builder = string.Empty;
    tm.text = string.Empty;
    string[] parts = text.Split(' ');
    for (int i = 0; i < parts.Length; i++) {
      tm.text += parts[i] + " ";
      // The builder.Length check keeps the first word on the first row even when that word alone
      // is wider than the limit.
      if (builder.Length > 0 && ren.bounds.extents.x > row_limit) {
        tm.text = builder.TrimEnd() + Environment.NewLine + parts[i] + " ";
      }
      builder = tm.text;
    }
    tm.text = tm.text.TrimEnd();
  }

  public static float easeOutExpo(float start, float end, float value) {
    end -= start;
    // Exponential ease-out: value 0 gives start, 0.5 covers about 97% of the distance, and 1 stops
    // about 0.1% short of end.
    return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
  }
  #endregion

  #region Audio
  public IEnumerator FadeAudio(AudioSource source, float duration, Fade fade) {
    float start_volume = source.volume;
    float t = 0f;
    // Ends early if something else stops the source.
    while (t < duration && source.isPlaying) {
      t += Time.deltaTime;
      // A volume of 0.8 faded over 2 seconds is 0.4 after 1 second.
      source.volume = Mathf.Lerp(start_volume, 0f, t / duration);
      yield return null;
    }
    // The volume is restored after stopping, so the next Play starts at the original level.
    source.Stop();
    source.volume = start_volume;
  }
  #endregion

  #region Analytics
  private static void AnalyticsEvent(string event_name, Dictionary<string, object> data) {
    // Rejected-prefs keys go with only one event and are then cleared.
    if (analytics_log_state.Length > 0) {
      data["prefs_rejected"] = analytics_log_state;
      analytics_log_state = string.Empty;
    }
    UnityEngine.Analytics.AnalyticsResult result = UnityEngine.Analytics.Analytics.CustomEvent(event_name, data);
    // A failure is only logged; the event is not sent again.
    if (result != UnityEngine.Analytics.AnalyticsResult.Ok) {
      DebugLogError("Analytics " + event_name + ": " + result);
    }
  }

  private static int CurrentLevelId() {
    // -1 when no level is loaded.
    return current_level != null ? current_level.id : -1;
  }

  public static void AnalyticsLevel(LevelStatus status, int points, bool is_ghost, string ghost_result, int distance_perc) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["level"] = CurrentLevelId();
    data["car"] = current_car_id;
    data["points"] = points;
    // The ghost result is added only for ghost runs, and the distance only on Fail.
    if (is_ghost) {
      data["ghost"] = ghost_result;
    }
    if (status == LevelStatus.Fail) {
      data["distance_perc"] = distance_perc;
    }
    AnalyticsEvent("Level" + status, data);
  }

  public static void AnalyticsLevelCompleteAttempts() {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["level"] = CurrentLevelId();
    // Attempts are reported as 0 when no level is loaded.
    data["attempts"] = current_level != null ? current_level.GetAttempts() : 0;
    AnalyticsEvent("LevelCompleteAttempts", data);
  }

  public static void AnalyticsAddCoins(int value, string item_type, string item_id) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["value"] = value;
    data["type"] = item_type;
    data["id"] = item_id;
    AnalyticsEvent("AddCoins", data);
  }

  public static void AnalyticsDecreaseCoins(int value, string item_type, string item_id) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["value"] = value;
    data["type"] = item_type;
    data["id"] = item_id;
    AnalyticsEvent("DecreaseCoins", data);
  }

  public static void AnalyticsDonateButtonClick() {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["coins"] = Menu.GetCoins();
    data["level"] = CurrentLevelId();
    AnalyticsEvent("DonateButtonClick", data);
  }

  public static void AnalyticsAdmobClick(string window_name) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["window"] = window_name;
    AnalyticsEvent("AdmobClick", data);
  }

  public static void AnalyticsPromo(string promo_key) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["promo"] = promo_key;
    AnalyticsEvent("Promo", data);
  }

  public static void AnalyticsRewarded(string reward_type) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["type"] = reward_type;
    data["level"] = CurrentLevelId();
    AnalyticsEvent("Rewarded", data);
  }

  public static void AnalyticsShowSaveFuelWindow(int fuel_used_perc) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["level"] = CurrentLevelId();
    data["fuel_used_perc"] = fuel_used_perc;
    AnalyticsEvent("ShowSaveFuelWindow", data);
  }

  public static void AnalyticsResetProfile(int levels_completed) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["levels_completed"] = levels_completed;
    AnalyticsEvent("ResetProfile", data);
  }

  public static void AnalyticsSyncProfile(string source) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["source"] = source;
    AnalyticsEvent("SyncProfile", data);
  }

  public static void AnalyticsTutorial(HelpItem item) {
    Dictionary<string, object> data = new Dictionary<string, object>();
    // The item's position in the menu's help list; -1 when there is no menu or the item is not in
    // the list.
    data["step"] = Menu.I != null ? Array.IndexOf(Menu.I.help_items, item) : -1;
    AnalyticsEvent("Tutorial", data);
  }
  #endregion
}
