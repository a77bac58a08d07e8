/*
 * Tracks one achievement: UpdateAchievement reads its current count, unlocks it for good the first
 * time the count reaches total, and paints the progress label and icon. Depending on id, counts
 * come from a stored counter or are derived from level progress, cars and shop items.
 */
using UnityEngine;

public class Achievement : MonoBehaviour {
  public static int total_completed = 0;

  public AchivType id;
  public int total;                //the count to reach
  public TextMesh progress_label;  //"count/total" in the achievements window
  public Renderer icon;
  [HideInInspector] public int count;
  [HideInInspector] public bool status;

  public static int GetCount(int id) {
    return Main.GET_SecurePlayersPrefs("a" + id + "c", 0);
  }

  //adds to the counter what a race brought
  public static void SaveCount(int id, int value) {
    // A zero or negative result leaves the counter untouched.
    if (value > 0) {
      Main.SET_SecurePlayersPrefs("a" + id + "c", GetCount(id) + value);
    }
  }

  public void UpdateAchievement() {
    count = CurrentCount();
    // Once saved as 1, the achievement stays got even if the count later falls.
    status = Main.GET_SecurePlayersPrefs("a" + (int)id, 0) == 1;
    if (!status && count >= total) {
      status = true;
      Main.SET_SecurePlayersPrefs("a" + (int)id, 1);
      Main.DebugLog("Achievement got: " + id + " (" + count + "/" + total + ")");
    }

    // The shown count is capped; for example, 12 flips of 10 reads 10/10.
    progress_label.text = Mathf.Min(count, total) + "/" + total;
    progress_label.color = status ? Menu.I.green_color_achievement : Color.white;
    icon.material = status ? Menu.I.ach_material_active : Menu.I.ach_material_inactive;
  }

  /// <summary>
  /// Counts the levels that match is_counted and have any saved points.
  /// </summary>
  private static int CompletedLevels(System.Predicate<Level> is_counted) {
    int value = 0;
    foreach (Level lvl in Menu.I.levels) {
      if (is_counted(lvl) && lvl.GetCurrentPoints() > 0) {
        value++;
      }
    }
    return value;
  }

  private int CurrentCount() {
    int value = 0;
    switch (id) {
      case AchivType.COMPLETE_TUTORIAL:
        return CompletedLevels(lvl => lvl.id == 0);

      case AchivType.COMPLETE_LEVELS:
        // Ordinary levels only: tutorial, random, survival and extreme levels are left out.
        return CompletedLevels(lvl => lvl.id != 0 && !lvl.is_random_lvl && !lvl.is_survive && !lvl.is_extreme);

      case AchivType.EXTREME_LEVELS:
        return CompletedLevels(lvl => lvl.is_extreme);

      case AchivType.SURVIVE_DISTANCE:
        // Takes the best distance over the survival levels, not a sum.
        foreach (Level lvl in Menu.I.levels) {
          if (lvl.is_survive && lvl.GetDistance() > value) {
            value = lvl.GetDistance();
          }
        }
        return value;

      case AchivType.GRAND_TOTAL:
        return Level.GrandTotalPoints(false);

      case AchivType.BUY_ALL_CARS:
        for (int car_id = 0; car_id < Main.I.cars.Length; car_id++) {
          if (Car.CurrentAvailable(car_id)) {
            value++;
          }
        }
        return value;

      case AchivType.UPGRADE_ALL_CARS:
        for (int car_id = 0; car_id < Main.I.cars.Length; car_id++) {
          // A car counts only if it is available and every non-decal item is at its max level for
          // that car.
          bool is_all_upgraded = Car.CurrentAvailable(car_id);
          foreach (ShopItem item in Menu.I.shop_items) {
            if (!item.is_decal && item.CurrentLvl(car_id) < item.MaxLvl()) {
              is_all_upgraded = false;
            }
          }
          if (is_all_upgraded) {
            value++;
          }
        }
        return value;

      case AchivType.DECAL_TUNING:
        for (int car_id = 0; car_id < Main.I.cars.Length; car_id++) {
          foreach (ShopItem item in Menu.I.decals_items) {
            // Each decal at level 1 on each car adds one, so 2 decals on 3 cars give 6; entries
            // with decal_id below 0 are skipped.
            if (item.decal_id >= 0 && item.CurrentLvl(car_id) == 1) {
              value++;
            }
          }
        }
        return value;

      default:
        // The remaining types read their stored counter, which SaveCount fills.
        return GetCount((int)id);
    }
  }
}
