// Stand-in of the Unity engine: the UnityEngine.UI namespace (the game imports it; nothing of it is used).
namespace UnityEngine.UI {
  // Keeps the namespace in the assembly's metadata, so `using UnityEngine.UI;` resolves.
  internal static class NamespaceMarker { }
}
