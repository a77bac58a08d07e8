//a ghost race recorded on the game server; path is loaded only for the selected one
public class Replay {
  public int id;
  public string name = string.Empty;
  public int country_id;
  public int time; //race time in 1/100 sec
  public int points;
  public string path = string.Empty; //json of CarPath points
  public int me;
}
