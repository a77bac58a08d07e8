/*
 * Holds one level's settings and its saved progress (points, distance, race time, attempts,
 * pumpkins, canisters and task bests) in secure prefs keyed by id. On the map it shows itself only
 * once its required level has points, and it colours its point, its stars and, when selected, the
 * shared task panels. A random level counts progress only on the day it was saved and draws its
 * car and setting from the day number.
 */
using System;
using UnityEngine;

public class Level : MonoBehaviour {

  [Serializable]
  public class Task {
    public TaskType type;
    public int count;
  }

  public int id;
  public string scene_id;
  public int need_level_id = -1; //the level to complete before this one opens (-1: always open)

  [Header("Mode")]
  public LvlSetting lvl_setting;
  public bool is_random_lvl;
  public bool is_random_lvl_test;
  public bool is_survive;
  public bool is_transport;
  public bool is_halloween;
  public bool is_extreme;
  public bool is_low_gravity;
  public bool is_playable_with_ghost;

  [Header("Tasks")]
  public Task[] tasks;

  [Header("Map")]
  public Renderer point_ren;
  public Transform cursor_trans;
  public Renderer[] stars;

  public int current_points { get { return GetCurrentPoints(); } }
  [NonSerialized] public string halloween_rating;
  [NonSerialized] public float halloween_rating_next_time_loading;

  public static int last_finished = -1;

  private int replay_points_temp;
  private string replay_path_temp;

  #region Map
  //shown with the map: the level as its progress allows, and the levels it opens
  void OnEnable() {
    // Also refreshes the levels that need this one, whose availability depends on this level's
    // points.
    foreach (Level lvl in Menu.I.levels) {
      if (lvl == this || lvl.need_level_id == id) {
        lvl.UpdateParams();
      }
    }
  }

  /// <summary>
  /// Makes this the current level, resetting the click count when another level was current; the
  /// count stops at 2, then the map is redrawn.
  /// </summary>
  public void Select() {
    if (Main.current_level != this) {
      Main.current_level = this;
      Main.current_level_clicks = 0;
    }
    if (Main.current_level_clicks < 2) {
      Main.current_level_clicks++;
    }
    Main.DebugLog("Select level " + id + ", clicks: " + Main.current_level_clicks);
    Menu.I.UpdateMap();
  }

  /// <summary>
  /// Open when it is level 0, has no requirement, or everything is unlocked; otherwise open only if
  /// the required level has points. A need_level_id that matches no level keeps it closed.
  /// </summary>
  private bool IsAvailable() {
    if (id == 0 || need_level_id < 0 || Menu.is_all_avaiable) {
      return true;
    }
    foreach (Level lvl in Menu.I.levels) {
      if (lvl.id == need_level_id) {
        return lvl.GetCurrentPoints() > 0;
      }
    }
    return false;
  }

  /// <summary>
  /// Hides the level when it is unavailable, then colours its point: red without points, green with
  /// points and all stars or no star renderers, and orange otherwise.
  /// </summary>
  public void UpdateParams() {
    bool is_available = IsAvailable();
    if (gameObject.activeSelf != is_available) {
      gameObject.SetActive(is_available);
    }

    int stars_count = GetStars();
    if (current_points > 0) {
      point_ren.material.color = (stars.Length == 0 || stars_count >= stars.Length) ? Menu.I.map_point_green : Menu.I.map_point_orange;
    } else {
      point_ren.material.color = Menu.I.map_point_red;
    }
    // The cursor marks only open, unplayed levels with ids up to 8.
    cursor_trans.gameObject.SetActive(is_available && current_points == 0 && id <= 8);

    SetStars(stars, stars_count);
    if (Main.current_level == this) {
      SetStars(Menu.I.lvl_stars, stars_count);
      SetStars(Menu.I.loader_lvl_stars, stars_count);
      SetStars(Menu.I.complete_stars, stars_count);
      SetTasks(Menu.I.map_panel_tasks);
      SetTasks(Menu.I.loader_panel_tasks);
    }
  }

  /// <summary>
  /// The first stars_count renderers turn white and the rest inactive; for example, 2 stars of 3
  /// gives white, white, inactive.
  /// </summary>
  private void SetStars(Renderer[] renderers, int stars_count) {
    for (int i = 0; i < renderers.Length; i++) {
      renderers[i].material.color = i < stars_count ? Color.white : Menu.I.inactive_color;
    }
  }

  /// <summary>
  /// Fills one row per task and hides the rows past the task count; the value is capped at the
  /// goal, so 7 of 5 reads 5/5 and counts as done.
  /// </summary>
  private void SetTasks(LevelTaskGUI[] tasks_gui) {
    for (int i = 0; i < tasks_gui.Length; i++) {
      if (i < tasks.Length) {
        Task task = tasks[i];
        int value = Mathf.Min(GetTaskValue(i), task.count);
        string text = Translate.I.DoTranslate("TASK_" + task.type) + ": " + value + "/" + task.count;
        tasks_gui[i].Set(Menu.I.map_tasks_textures[(int)task.type], text, value >= task.count);
        tasks_gui[i].gameObject.SetActive(true);
      } else {
        tasks_gui[i].gameObject.SetActive(false);
      }
    }
  }

  public string GetLevelName() {
    return Translate.I.DoTranslate("LVL_" + id);
  }

  /// <summary>
  /// Sums the points of all non-random levels, or of only those with id up to 8 when is_all_levels
  /// is false.
  /// </summary>
  public static int GrandTotalPoints(bool is_all_levels = true) {
    int total = 0;
    foreach (Level lvl in Menu.I.levels) {
      if (!lvl.is_random_lvl && (is_all_levels || lvl.id <= 8)) {
        total += lvl.GetCurrentPoints();
      }
    }
    return total;
  }
  #endregion

  #region Stars and tasks
  /// <summary>
  /// A transport level counts its fuel canisters, capped by its star count; other levels count the
  /// tasks whose best value has reached the goal.
  /// </summary>
  private int GetStars() {
    if (is_transport) {
      return Mathf.Min(GetFuelCanisters(), stars.Length);
    }
    int completed = 0;
    for (int i = 0; i < tasks.Length; i++) {
      if (GetTaskValue(i) >= tasks[i].count) {
        completed++;
      }
    }
    return completed;
  }

  /// <summary>
  /// Pumpkin tasks read the level's pumpkin count; other tasks read the per-task key l{id}t{index}.
  /// </summary>
  private int GetTaskValue(int task_index) {
    if (tasks[task_index].type == TaskType.PumpkinsKill) {
      return GetPumpkins();
    }
    return Main.GET_SecurePlayersPrefs("l" + id + "t" + task_index, 0);
  }

  /// <summary>
  /// Stores value for each task of this type in the current level, but only when it beats the saved
  /// best, so these values never go down.
  /// </summary>
  public static void SetTaskValue(TaskType type, int value) {
    Level lvl = Main.current_level;
    for (int i = 0; i < lvl.tasks.Length; i++) {
      if (lvl.tasks[i].type == type) {
        string key = "l" + lvl.id + "t" + i;
        if (value > Main.GET_SecurePlayersPrefs(key, 0)) {
          Main.SET_SecurePlayersPrefs(key, value);
        }
      }
    }
  }
  #endregion

  #region Progress
  /// <summary>
  /// A random level's points count only on the day they were saved; on another day this returns 0,
  /// so the level looks unplayed.
  /// </summary>
  public int GetCurrentPoints() {
    if (is_random_lvl && !IsRandomDayToday()) {
      return 0;
    }
    return Main.GET_SecurePlayersPrefs("l" + id, 0);
  }

  /// <summary>
  /// Saving on a random level also stamps today, which lets GetCurrentPoints and GetDistance read
  /// the stored value.
  /// </summary>
  public void SetPoints(int points) {
    Main.SET_SecurePlayersPrefs("l" + id, points);
    if (is_random_lvl) {
      SetRandomDayToday();
    }
  }

  public int GetAttempts() {
    return Main.GET_SecurePlayersPrefs("l" + id + "att", 0);
  }

  public int IncrementAttempts() {
    int attempts = GetAttempts() + 1;
    Main.SET_SecurePlayersPrefs("l" + id + "att", attempts);
    return attempts;
  }

  public int GetDistance() {
    if (is_random_lvl && !IsRandomDayToday()) {
      return 0;
    }
    return Main.GET_SecurePlayersPrefs("l" + id + "d", 0);
  }

  public void SetDistance(int distance) {
    Main.SET_SecurePlayersPrefs("l" + id + "d", distance);
    if (is_random_lvl) {
      SetRandomDayToday();
    }
  }

  public int GetRaceTime() {
    return Main.GET_SecurePlayersPrefs("l" + id + "t", 0);
  }

  public void SetRaceTime(int race_time) {
    Main.SET_SecurePlayersPrefs("l" + id + "t", race_time);
  }

  public int GetPumpkins() {
    return Main.GET_SecurePlayersPrefs("l" + id + "p", 0);
  }

  public void SetPumpkins(int pumpkins) {
    Main.SET_SecurePlayersPrefs("l" + id + "p", pumpkins);
  }

  public int GetPumkinsMAX() {
    foreach (Task task in tasks) {
      if (task.type == TaskType.PumpkinsKill) {
        return task.count;
      }
    }
    return 0;
  }

  public int GetFuelCanisters() {
    return Main.GET_SecurePlayersPrefs("l" + id + "c", 0);
  }

  public void SetFuelCanisters(int count) {
    Main.SET_SecurePlayersPrefs("l" + id + "c", count);
  }

  public static int GetTotalHalloweenAttemps() {
    return Main.GET_SecurePlayersPrefs("hatt", 0);
  }

  public static void SetTotalHalloweenAttemps(int attempts) {
    Main.SET_SecurePlayersPrefs("hatt", attempts);
  }
  #endregion

  #region Replay
  public void SetReplayPointsTEMP(int points) {
    replay_points_temp = points;
  }

  public int GetReplayPointsTEMP() {
    return replay_points_temp;
  }

  public void SetReplayPathTEMP(string json_path) {
    replay_path_temp = json_path;
  }

  public string GetReplayPathTEMP() {
    return replay_path_temp;
  }
  #endregion

  #region Random level
  //the random level changes its car and setting every day and can be played once a day
  private static int Today() {
    // Whole days from a fixed start day to today's local date; the number stays the same all day.
    return (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
  }

  private bool IsRandomDayToday() {
    return Main.GET_SecurePlayersPrefs("l" + id + "rd", -1) == Today();
  }

  private void SetRandomDayToday() {
    Main.SET_SecurePlayersPrefs("l" + id + "rd", Today());
  }

  public int GetRandomCar() {
    //any car but the tutorial one (the last)
    return new System.Random(Today() * 31 + id).Next(0, Main.I.cars.Length - 1);
  }

  public int GetRandomSetting() {
    return new System.Random(Today() * 17 + id).Next(0, Enum.GetValues(typeof(LvlSetting)).Length);
  }

  /// <summary>
  /// Schedules a notification for noon tomorrow, but only when notifications are initialised and
  /// turned on.
  /// </summary>
  public void CheckRandomLvlNotificatons() {
    if (MyNotifications.is_init && MyNotifications.is_active == 1) {
      MyNotifications.PushLocalStart(DateTime.Today.AddDays(1).AddHours(12), Translate.I.DoTranslate("NOTIF_RANDOM_LVL"), "random_lvl", 4);
    }
  }
  #endregion
}
