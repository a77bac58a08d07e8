// Stand-in of Unity's UNet NetworkManager: a plain component, no networking.
namespace UnityEngine.Networking {

  public class NetworkManager : MonoBehaviour {
  }
}

namespace UnityEngine.Networking.Match {

  internal class NetworkMatch {
  }
}
