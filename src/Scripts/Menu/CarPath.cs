//a point of the recorded car path: angle around X, height and distance
public class CarPath {
  public short a;
  public float y;
  public float z;
}
