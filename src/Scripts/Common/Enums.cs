/// <summary>
/// Named choices shared across the scripts: platform, graphics level, level setting and content,
/// gameplay categories, analytics and UI states. The host picks an SN_PLATFORM by name from its
/// first argument, ignoring case, and falls back to GOOGLE_PLAY.
/// </summary>
public enum SN_PLATFORM {
  GOOGLE_PLAY,
  APP_STORE,
  AMAZON,
  WINDOWS,
  TIZEN,
  IFREE,
  PREMIUM,
  PREMIUM_NO_WWW,
  UNDERGROUND,
  PC_STEAM,
  PC_GAMETOP,
  PC_INTEL,
  WEBGL_VK,
  WEBGL_KONG,
  WEBGL_PORTALS
}

/// <summary>
/// Main.GraphicsQuality starts at HIGH.
/// </summary>
public enum GFX {
  LOW,
  HIGH,
  ULTRA,
  LITE
}

public enum LvlSetting {
  LVL_DESERT,
  LVL_FOREST,
  LVL_CITY,
  LVL_WINTER
}

public enum FinishType {
  bunker_standart,
  tutorial,
  tunnel,
  tank,
  mi6,
  plane_an_72,
  forest_camp,
  forest_water,
  air_balloon,
  barge,
  space_rocket,
  transport_mode
}

public enum MoveType {
  landscape,
  mountain,
  skybox
}

public enum HintType {
  standart,
  big,
  big_top,
  blood,
  combo
}

/// <summary>
/// DynamicObstacle passes DynamicObject when it kills a zombie or a barrel.
/// </summary>
public enum DamageType {
  Melee,
  Fire,
  DynamicObject
}

public enum FlipType {
  None,
  Front,
  Back
}

public enum JWheelType {
  Front,
  Back,
  Middle
}

public enum ObjectPullType {
  None,
  Expl_Fast_Small,
  Expl_Fast_Big,
  Expl_Plus_Small,
  Expl_Plus_Big
}

public enum Weapon {
  Shaft,
  Fire,
  Electro
}

public enum TaskType {
  ZombiesKill,
  BirdsKill,
  Flips,
  PumpkinsKill
}

public enum ZombieType {
  walk,
  run,
  crawl,
  fat,
  tank,
  with_barrel
}

public enum ZombieTypeParts {
  zombie_run_parts,
  zombie_crawl_parts,
  zombie_tank_parts
}

/// <summary>
/// Main.AnalyticsLevel prefixes each name with 'Level', so Fail sends the event 'LevelFail';
/// renaming a value renames the event.
/// </summary>
public enum LevelStatus {
  Start,
  Complete,
  Fail
}

public enum WWW_MODE {
  LOGIN,
  REFRESH_PROFILE,
  SAVE_RESULTS,
  LOAD_HALLOWEEN_RATING
}

public enum ShareType {
  to_disk,
  to_vk,
  to_facebook,
  to_twitter
}

public enum SlideWindow {
  Show,
  Hide
}

/// <summary>
/// Main.FadeAudio takes this value but always fades down to silence.
/// </summary>
public enum Fade {
  Out
}
