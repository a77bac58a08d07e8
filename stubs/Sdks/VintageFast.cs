// Stand-in of the Colorful image effects: the Vintage (fast) camera effect, switched on and off only.
using UnityEngine;

namespace Colorful {

  public class VintageFast : MonoBehaviour {
  }
}
