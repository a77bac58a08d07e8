// Stand-in of the Unity engine: the UnityEngine.UI namespace (the game imports it; nothing of it is used).
namespace UnityEngine.UI {
  internal static class NamespaceMarker { }
}
