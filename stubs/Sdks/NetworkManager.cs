// Stand-in of Unity's UNet NetworkManager: a plain component, no networking.
namespace UnityEngine.Networking {

  public class NetworkManager : MonoBehaviour {
    public bool dontDestroyOnLoad = true;

    void Awake() {
      if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
    }
  }
}

namespace UnityEngine.Networking.Match {

  internal class NetworkMatch {
  }
}
