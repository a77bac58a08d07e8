// Stand-in of the jsonSerializableName namespace: imported by the game, nothing of it used.
namespace jsonSerializableName {

  internal class Unused {
  }
}
