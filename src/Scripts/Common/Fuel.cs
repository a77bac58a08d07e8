/*
 * Keeps a fuel counter in checksummed PlayerPrefs. Each DecreaseGlobalFuel call takes one unit,
 * and one unit comes back for every 360 seconds of wall-clock time. The cap is ten plus an extra
 * amount stored under 'amf'. The refill start is a tick count kept in plain PlayerPrefs, and it
 * exists only while fuel is below the cap. SetGlobalFuel starts or deletes it, and
 * CheckFuelForRefresh moves it forward by whole periods as it grants units. While is_unlimit is
 * set, every method either returns at once or reports full fuel, and the label shows an infinity
 * sign.
 */
using System;
using UnityEngine;

public class Fuel : MonoBehaviour {

  public static Fuel I;
  public const int fuel_max = 10;
  public static bool is_unlimit = false;

  public TextMesh fuel_value_label;
  public TextMesh fuel_timer_label;

  private const int refill_seconds = 360; //one unit of fuel per period
  private const string refill_time_key = "gf_time";
  private float next_check_realtime;

  void Awake() {
    I = this;
  }

  void Start() {
    FuelInit();
  }

  void Update() {
    // Checks at most once per real second. realtimeSinceStartup keeps running while Time.timeScale
    // is zero.
    if (is_unlimit || Time.realtimeSinceStartup < next_check_realtime) {
      return;
    }
    next_check_realtime = Time.realtimeSinceStartup + 1f;
    FuelUpdate();
  }

  #region Values
  private static int MaxFuel() {
    // With 'amf' set to 5, the cap is 15.
    return fuel_max + Main.GET_SecurePlayersPrefs("amf", 0);
  }

  public int GetAdditionalMaxFuel() {
    return MaxFuel() - fuel_max;
  }

  public static int GetGlobalFuel() {
    if (is_unlimit) {
      return MaxFuel();
    }
    // A missing or rejected 'gf' reads as a full tank.
    return Main.GET_SecurePlayersPrefs("gf", MaxFuel());
  }

  public void SetGlobalFuel(int value) {
    // Stored fuel always stays within 0 and the cap.
    value = Mathf.Clamp(value, 0, MaxFuel());
    Main.SET_SecurePlayersPrefs("gf", value);
    // The clock is deleted at the cap and started only when it is absent. Spending fuel during a
    // refill therefore keeps the period already running.
    if (value >= MaxFuel()) {
      Main.DELETE_KeyPlayerPrefs(refill_time_key);
    } else if (!Main.HAS_KeyPlayersPrefs(refill_time_key)) {
      SetRefillStart(DateTime.Now);
    }
  }

  public void DecreaseGlobalFuel() {
    if (is_unlimit) {
      return;
    }
    // Credits any units already earned before spending one. The count and the clock are then
    // current when the notification time is worked out.
    CheckFuelForRefresh();
    SetGlobalFuel(GetGlobalFuel() - 1);
    Main.DebugLog("Global fuel: " + GetGlobalFuel());
    ScheduleFullFuelNotification();
    UpdateFuelValueGUI();
  }

  public void IncreaseFuel(int value = fuel_max) {
    SetGlobalFuel(GetGlobalFuel() + value);
    Main.DebugLog("Global fuel: " + GetGlobalFuel());
    UpdateFuelValueGUI();
  }
  #endregion

  #region Refill
  private void SetRefillStart(DateTime time) {
    Main.SET_NormalPlayersPrefsString(refill_time_key, time.Ticks.ToString());
  }

  private DateTime GetRefillStart() {
    long ticks;
    if (long.TryParse(PlayerPrefs.GetString(refill_time_key, string.Empty), out ticks)) {
      return new DateTime(ticks);
    }
    // Missing or unparsable ticks count as now, so no time has passed.
    return DateTime.Now;
  }

  public void CheckFuelForRefresh() {
    if (is_unlimit) {
      return;
    }
    int fuel = GetGlobalFuel();
    if (fuel >= MaxFuel()) {
      Main.DELETE_KeyPlayerPrefs(refill_time_key);
      return;
    }
    if (!Main.HAS_KeyPlayersPrefs(refill_time_key)) {
      SetRefillStart(DateTime.Now);
      return;
    }
    DateTime start = GetRefillStart();
    double elapsed = (DateTime.Now - start).TotalSeconds;
    // A start later than now is reset to now instead of yielding negative units.
    if (elapsed < 0) {
      SetRefillStart(DateTime.Now);
      return;
    }
    // With 800 seconds elapsed, this gives 2 units. The start then moves ahead 720 seconds, so the
    // spare 80 seconds still count toward the next unit.
    int units = (int)(elapsed / refill_seconds);
    if (units > 0) {
      SetRefillStart(start.AddSeconds((double)units * refill_seconds));
      // SetGlobalFuel clamps the total. If the cap is reached, it deletes the clock that was just
      // advanced.
      SetGlobalFuel(fuel + units);
      Main.DebugLog("Fuel refilled: +" + units + " = " + GetGlobalFuel());
    }
  }

  private TimeSpan TimeToNextUnit() {
    double left = refill_seconds - (DateTime.Now - GetRefillStart()).TotalSeconds;
    // Clamped to 0–360 seconds, so a stale start shows 0:00 rather than a negative time.
    return TimeSpan.FromSeconds(Mathf.Clamp((float)left, 0f, refill_seconds));
  }

  private void ScheduleFullFuelNotification() {
    if (MyNotifications.is_init && MyNotifications.is_active == 1) {
      int missing = MaxFuel() - GetGlobalFuel();
      if (missing > 0) {
        // With 3 units missing and 100 seconds left on the current one, the tank is full at now +
        // 100 + 720 seconds.
        DateTime full_time = DateTime.Now + TimeToNextUnit() + TimeSpan.FromSeconds((double)(missing - 1) * refill_seconds);
        MyNotifications.PushLocalStart(full_time, Translate.I.DoTranslate("NOTIF_FUEL"), "fuel", 3);
      }
    }
  }
  #endregion

  #region State
  public void FuelInit() {
    if (is_unlimit) {
      FuelDisable();
      return;
    }
    if (!Main.HAS_KeyPlayersPrefs("gf")) {
      // A first run starts with a full tank.
      SetGlobalFuel(MaxFuel());
    }
    enabled = true;
    FuelUpdate();
  }

  public void FuelUpdate() {
    CheckFuelForRefresh();
    UpdateFuelValueGUI();
  }

  public void FuelDisable() {
    Main.DELETE_KeyPlayerPrefs(refill_time_key);
    UpdateFuelValueGUI();
    enabled = false;
  }

  public void UpdateFuelValueGUI() {
    if (is_unlimit) {
      fuel_value_label.text = "∞";
      fuel_timer_label.text = string.Empty;
      return;
    }
    int fuel = GetGlobalFuel();
    fuel_value_label.text = fuel + "/" + MaxFuel();
    if (fuel >= MaxFuel()) {
      fuel_timer_label.text = string.Empty;
    } else {
      TimeSpan left = TimeToNextUnit();
      // With 250 seconds left, the label shows 4:10.
      fuel_timer_label.text = string.Format("{0}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }
  }
  #endregion
}
