//the player as the game server knows them
public class PlayerProfile {
  public int id;
  public string name = string.Empty;
  public int country_id;
}
