// Stand-in of the TouchSense haptics SDK: remembers the effect playing, no device.
public class TouchSense {
  public static bool is_vibro_enabled;
  public static bool is_vibro_init_failed;

  private static TouchSense _instance;
  public static TouchSense instance {
    get {
      if (_instance == null) {
        _instance = new TouchSense();
      }
      return _instance;
    }
  }

  private int playing_effect = -1;

  public void playBuiltinEffect(int effectId) {
    playing_effect = effectId;
  }

  public void stopPlayingBuiltinEffect() {
    playing_effect = -1;
  }
}
