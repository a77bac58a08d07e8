/*
 * Shows a server leaderboard in the rating window for the chosen level tab and for either the
 * world or the player's country. Update spots the frame on which the window becomes current and
 * loads then, picking the first tab if none was chosen. While BridgePHP reports a request in
 * flight, Update spins the loading icon. Every tab or segment change reloads, and request_id tags
 * each load so that only the answer to the newest request fills the labels.
 */
using UnityEngine;
using System.Text;

//the rating window: one tab a rated level (TabItem.id is the level id, its button "rating_tab" a child), the world or the player's country, from the server
public class RatingController : MonoBehaviour {
  public static RatingController I;

  public TabItem[] tabs;
  public Renderer segment_world, segment_local;
  public TextMesh rating_pos, rating_name, rating_points;
  public TextMesh rating_error_label;
  public Transform rating_loading;
  public Color tab_color, tab_selected_color;

  private int current_tab = -1;
  private int current_segment = 0;
  /// <summary>
  /// A callback from an older Load holds a smaller captured id and is ignored. For example, two
  /// quick tab switches leave only the second answer on screen.
  /// </summary>
  private int request_id = 0;
  private bool is_shown = false;

  void Awake() {
    I = this;
  }

  void Update() {
    bool is_window_shown = WindowGUI.current == Menu.I.w_rating;
    // True only on the first frame the window is current, because is_shown still holds the
    // previous frame's value here.
    bool is_opened = is_window_shown && !is_shown;
    is_shown = is_window_shown;
    if (is_opened) {
      if (current_tab == -1) {
        current_tab = tabs[0].id;
      }
      Load();
    }

    if (is_shown && BridgePHP.is_loading) {
      if (!rating_loading.gameObject.activeSelf) {
        rating_loading.gameObject.SetActive(true);
      }
      rating_loading.Rotate(Vector3.forward * -150f * Time.deltaTime);
    } else if (rating_loading.gameObject.activeSelf) {
      rating_loading.gameObject.SetActive(false);
    }
  }

  public void ChangeTab(int id) {
    current_tab = id;
    Load();
  }

  //0 - world, 1 - the player's country
  public void ChangeSegment(int segment) {
    current_segment = segment;
    Load();
  }

  private void Load() {
    request_id++;
    int id = request_id;

    foreach (TabItem tab in tabs) {
      tab.GetComponentInChildren<Renderer>(true).material.color = tab.id == current_tab ? tab_selected_color : tab_color;
    }
    segment_world.material.color = current_segment == 0 ? tab_selected_color : tab_color;
    segment_local.material.color = current_segment == 1 ? tab_selected_color : tab_color;
    rating_pos.text = rating_name.text = rating_points.text = rating_error_label.text = string.Empty;

    // Tab ids are expected to match level ids. With no match, lvl stays null and is passed on as
    // it is.
    Level lvl = null;
    foreach (Level level in Menu.I.levels) {
      if (level.id == current_tab) {
        lvl = level;
      }
    }

    StartCoroutine(BridgePHP.I.LoadRating(lvl, current_segment, rating => {
      if (id == request_id) {
        Fill(rating, lvl);
      }
    }, error => {
      if (id == request_id) {
        Main.SetText(rating_error_label, Translate.I.DoTranslate("CONNECTION_ERROR"), 5f);
      }
    }));
  }

  private void Fill(RatingLine[] rating, Level lvl) {
    StringBuilder pos = new StringBuilder(), names = new StringBuilder(), points = new StringBuilder();
    foreach (RatingLine line in rating) {
      pos.Append(line.pos).Append(".\n");
      // The line with me == 1 is the player's own and gets wrapped in a rich-text color tag.
      names.Append(line.me == 1 ? "<color=#FF6600FF>" + line.name + "</color>" : line.name).Append("\n");
      // The score column depends on the kind of level: distance with a metre unit for survive
      // levels, pumpkins for halloween levels and points otherwise.
      if (lvl.is_survive) {
        points.Append(line.distance).Append(" ").Append(Translate.I.DoTranslate("METR")).Append(".\n");
      } else if (lvl.is_halloween) {
        points.Append(line.pumpkins).Append("\n");
      } else {
        points.Append(line.points).Append("\n");
      }
    }
    // TrimEnd drops the trailing newline so the three columns end on their last row.
    rating_pos.text = pos.ToString().TrimEnd('\n');
    rating_name.text = names.ToString().TrimEnd('\n');
    rating_points.text = points.ToString().TrimEnd('\n');
    if (rating.Length == 0) {
      Main.SetText(rating_error_label, Translate.I.DoTranslate("RATING_EMPTY"), 5f);
    }
  }
}
