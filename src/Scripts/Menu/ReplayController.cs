/*
 * Drives the ghost-race panel of the map window. It loads replays of the current level from the
 * server, either all of them or only those of Facebook friends, and lists them as cloned text
 * lines. When a line is clicked, it loads that replay's full path into current_replay for the
 * ghost car. CleanReplayPanel bumps request_id, and IsActual then drops answers that belong to an
 * older tab, another level or a closed map window. GenerateJsonPath serializes the path recorded
 * in the current race.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Prime31;

//ghost races of the map panel: the list of replays from the server, the selected one and the recording of the current race
public class ReplayController : MonoBehaviour {
  public static ReplayController I;
  /// <summary>
  /// Set only once the replay's path has loaded. It is cleared, together with the ghost button,
  /// whenever the tab changes or another line is clicked.
  /// </summary>
  public static Replay current_replay = null;
  /// <summary>
  /// True while LoadFriendsReplays runs. Because it is static it keeps its value across scene
  /// loads, so Awake resets it.
  /// </summary>
  public static bool is_friends_coroutine_working = false;

  public float line_height = 0.7f;
  public Color line_color, line_selected_color;

  /// <summary>
  /// Kept parallel to replay_lines: the line at index i shows replays[i], and SelectReplay relies
  /// on this.
  /// </summary>
  private Replay[] replays = new Replay[0];
  private List<GameObject> replay_lines = new List<GameObject>();
  private int request_id = 0;

  void Awake() {
    I = this;
    is_friends_coroutine_working = false;
  }

  void Start() {
    // The template line stays hidden; ShowReplays clones it once per replay.
    Menu.I.replay_line_gui.SetActive(false);
  }

  public void CleanReplayPanel() {
    // Invalidates every request that started before this call.
    request_id++;
    foreach (GameObject line in replay_lines) {
      Destroy(line);
    }
    replay_lines.Clear();
    replays = new Replay[0];

    Menu.I.replay_panel.SetActive(false);
    Menu.I.replay_coming_soon.SetActive(false);
    Menu.I.replay_text_invite_friends.SetActive(false);
    Menu.I.replay_facebook_login.SetActive(false);
    Menu.I.replay_error_label_2.text = string.Empty;
  }

  public void ChangeReplayTab(bool is_friends) {
    Menu.replay_is_friends = is_friends;
    CleanReplayPanel();
    current_replay = null;
    Menu.I.SetStatusButtonGHOST(false);

    Menu.I.replay_tab_all_bg.SetActive(!is_friends);
    Menu.I.replay_tab_friends_bg.SetActive(is_friends);
    Menu.I.replay_panel.SetActive(true);

    Level lvl = Main.current_level;
    // Captured after CleanReplayPanel, so the answers to this tab's own request still match.
    int id = request_id;
    if (is_friends) {
      StartCoroutine(LoadFriendsReplays(lvl, id));
    } else {
      StartCoroutine(BridgePHP.I.LoadReplays(lvl, null, list => ShowReplays(list, lvl, id), error => ShowReplaysError(lvl, id)));
    }
  }

  private IEnumerator LoadFriendsReplays(Level lvl, int id) {
    is_friends_coroutine_working = true;
    // Without a valid Facebook session, only the login prompt is shown.
    if (!FacebookCombo.isSessionValid()) {
      Menu.I.replay_facebook_login.SetActive(true);
      is_friends_coroutine_working = false;
      yield break;
    }

    Menu.I.facebook_controller.GetFriends();
    // Waits one frame at a time until the friends list has finished loading.
    while (FacebookController.is_friends_loading) {
      yield return null;
    }

    if (FacebookController.friends_ids.Count == 0) {
      // The invite text appears only if no newer request has started, but the working flag is
      // cleared either way.
      if (id == request_id) {
        Menu.I.replay_text_invite_friends.SetActive(true);
      }
      is_friends_coroutine_working = false;
      yield break;
    }

    // Waiting for the load means the working flag drops only after the load has ended.
    yield return StartCoroutine(BridgePHP.I.LoadReplays(lvl, FacebookController.friends_ids, list => ShowReplays(list, lvl, id), error => ShowReplaysError(lvl, id)));
    is_friends_coroutine_working = false;
  }

  private bool IsActual(Level lvl, int id) {
    // An answer counts only if no newer request has started, the level is unchanged and the map
    // window is still current.
    return id == request_id && Main.current_level == lvl && WindowGUI.current == Menu.I.w_map;
  }

  private void ShowReplays(Replay[] list, Level lvl, int id) {
    if (!IsActual(lvl, id)) {
      return;
    }

    replays = list;
    if (replays.Length == 0) {
      if (Menu.replay_is_friends) {
        Menu.I.replay_text_invite_friends.SetActive(true);
      } else {
        Main.SetText(Menu.I.replay_error_label_2, Translate.I.DoTranslate("REPLAYS_EMPTY"), 5f);
      }
      return;
    }

    Transform container = Menu.I.replay_lines_container.transform;
    for (int i = 0; i < replays.Length; i++) {
      GameObject line = Instantiate(Menu.I.replay_line_gui, container);
      line.name = "replay_line_gui";
      // Each clone sits line_height below the previous one. For example, with the default 0.7 the
      // third line (i = 2) sits 1.4 units below the template.
      line.transform.localPosition = Menu.I.replay_line_gui.transform.localPosition - new Vector3(0f, line_height * i, 0f);
      line.GetComponentInChildren<TextMesh>(true).text = (i + 1) + ". " + replays[i].name + "  " + FormatTime(replays[i].time);
      line.SetActive(true);
      replay_lines.Add(line);
    }
    // -1 paints every line in the normal color.
    SetSelectedLine(-1);
  }

  private void ShowReplaysError(Level lvl, int id) {
    if (IsActual(lvl, id)) {
      Main.SetText(Menu.I.replay_error_label_2, Translate.I.DoTranslate("CONNECTION_ERROR"), 5f);
    }
  }

  public void SelectReplay(GameObject click_go) {
    // click_go has to be one of the cloned lines; any other object is ignored.
    int index = replay_lines.IndexOf(click_go);
    if (index < 0) {
      return;
    }

    Replay replay = replays[index];
    current_replay = null;
    Menu.I.SetStatusButtonGHOST(false);
    SetSelectedLine(index);

    Level lvl = Main.current_level;
    int id = request_id;
    StartCoroutine(BridgePHP.I.LoadReplay(replay, loaded => {
      if (IsActual(lvl, id)) {
        current_replay = loaded;
        Menu.I.SetStatusButtonGHOST(true);
        Main.DebugLog("Replay selected: " + loaded.name + ", time: " + loaded.time);
      }
    }, error => ShowReplaysError(lvl, id)));
  }

  private void SetSelectedLine(int index) {
    for (int i = 0; i < replay_lines.Count; i++) {
      replay_lines[i].GetComponent<Renderer>().material.color = i == index ? line_selected_color : line_color;
    }
  }

  //race time in 1/100 sec as m:ss.ss
  public static string FormatTime(int time) {
    // Minutes come from the whole seconds by integer division, and the seconds keep their
    // hundredths. For example, 7543 gives 1:15.43.
    return string.Format("{0}:{1:00.00}", (time / 100) / 60, (time / 100f) % 60);
  }

  //the path recorded in this race
  public string GenerateJsonPath() {
    StringBuilder sb = new StringBuilder("[");
    for (int i = 0; i < SplineController.path_recording.Count; i++) {
      CarPath point = SplineController.path_recording[i];
      if (i > 0) {
        sb.Append(",");
      }
      sb.Append("{\"a\":").Append(point.a);
      // The invariant culture keeps the decimal separator a dot in the json whatever the device
      // language, and at most three decimals are written.
      sb.Append(",\"y\":").Append(point.y.ToString("0.###", CultureInfo.InvariantCulture));
      sb.Append(",\"z\":").Append(point.z.ToString("0.###", CultureInfo.InvariantCulture));
      sb.Append("}");
    }
    sb.Append("]");
    return sb.ToString();
  }
}
