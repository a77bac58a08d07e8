/*
 * Describes one buyable car from the inspector and keeps per-car progress (bought, hit points,
 * decal) plus the last chosen and last bought car ids. All of these are stored through Main's
 * checksummed PlayerPrefs helpers, keyed by the car's index in Main.I.cars.
 */
using UnityEngine;

[System.Serializable]
public class Car {
  public string name;
  public GameObject prefab;
  public int price;
  [HideInInspector] public int last_hp;

  public const int middle_hp = 50;
  public const int min_hp = 40;

  public static Car Current {
    // Main.Awake clamps current_car_id into the array's range before anything reads this.
    get { return Main.I.cars[Main.current_car_id]; }
  }

  #region Purchase
  public static bool CurrentAvailable() {
    return CurrentAvailable(Main.current_car_id);
  }

  public static bool CurrentAvailable(int car_id) {
    // Car 3 is stored under 'c3'; only a stored 1 means bought, and Menu.is_all_avaiable makes
    // every car available.
    return Menu.is_all_avaiable || Main.GET_SecurePlayersPrefs("c" + car_id, 0) == 1;
  }

  public static void BuyCar() {
    Main.SET_SecurePlayersPrefs("c" + Main.current_car_id, 1);
    Main.DebugLog("BuyCar: " + Main.current_car_id);
  }

  public static int GetLastCarBoughtID() {
    return Main.GET_SecurePlayersPrefs("lcb", -1);
  }

  public static void SetLastCarBoughtID() {
    Main.SET_SecurePlayersPrefs("lcb", Main.current_car_id);
  }
  #endregion

  #region Selected car
  public static int GetLastCarID() {
    return Main.GET_SecurePlayersPrefs("lc", 0);
  }

  public static void SetLastCarID(int car_id) {
    Main.SET_SecurePlayersPrefs("lc", car_id);
  }
  #endregion

  #region HP
  public static int GetHP() {
    // Key is 'c<id>hp', such as 'c2hp'; an unset or rejected value reads as 100.
    return Main.GET_SecurePlayersPrefs("c" + Main.current_car_id + "hp", 100);
  }

  public static void SetHP(int hp = 100) {
    // SetHP(130) stores 100 and SetHP(-5) stores 0; calling it with no argument restores 100.
    Main.SET_SecurePlayersPrefs("c" + Main.current_car_id + "hp", Mathf.Clamp(hp, 0, 100));
  }
  #endregion

  #region Decals
  public static int GetCurrentDecal() {
    // -1 means no decal has been saved for this car.
    return Main.GET_SecurePlayersPrefs("c" + Main.current_car_id + "sd", -1);
  }

  public static void SaveDecal(int decal_id) {
    Main.SET_SecurePlayersPrefs("c" + Main.current_car_id + "sd", decal_id);
  }
  #endregion
}
