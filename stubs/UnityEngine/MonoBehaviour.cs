// Stand-in of the Unity engine: MonoBehaviour, the base of game scripts (lifecycle state, coroutines, Invoke).
using System.Collections;

namespace UnityEngine {
  public class MonoBehaviour : Behaviour {
    internal bool awoken;
    internal bool started;
    internal bool enable_called;

    public bool useGUILayout { get; set; } = true;

    #region Coroutines
    public Coroutine StartCoroutine(IEnumerator routine) {
      return Engine.StartCoroutine(this, routine);
    }

    public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

    public Coroutine StartCoroutine(string methodName, object value) {
      object result = Engine.CallMethod(this, methodName, value, out bool found);
      if (!found) {
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
      }
      if (!(result is IEnumerator routine)) return null;
      return Engine.StartCoroutine(this, routine);
    }

    public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
    #endregion

    #region Invoke
    public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    #endregion
  }
}
