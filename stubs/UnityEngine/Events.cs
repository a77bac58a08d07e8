// Stand-in of the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent listener lists).

namespace UnityEngine.Events {
  public delegate void UnityAction<T0>(T0 arg0);
  public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
