// Stand-in of the TouchSense haptics SDK: no device, so an effect plays nowhere.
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

  public void playBuiltinEffect(int effectId) {
  }

  public void stopPlayingBuiltinEffect() {
  }
}
