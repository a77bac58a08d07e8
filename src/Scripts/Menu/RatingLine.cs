//one line of a rating from the game server
public class RatingLine {
  public int pos;
  public string name = string.Empty;
  public int country_id;
  public int points;
  public int distance;
  public int pumpkins;
  public int me; //1 - the line of this player
}
