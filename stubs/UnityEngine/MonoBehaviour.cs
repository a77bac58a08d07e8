// Stand-in of the Unity engine: MonoBehaviour, the base of game scripts (lifecycle state, coroutines, Invoke).
using System.Collections;

namespace UnityEngine {
  public class MonoBehaviour : Behaviour {
    internal bool awoken;
    internal bool started;
    internal bool enable_called;

    public bool useGUILayout { get; set; } = true;
    public bool runInEditMode { get; set; }

    public static void print(object message) { Debug.Log(message); }

    #region Coroutines
    public Coroutine StartCoroutine(IEnumerator routine) {
      return Engine.StartCoroutine(this, routine, null);
    }

    public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

    public Coroutine StartCoroutine(string methodName, object value) {
      object result = Engine.CallMethod(this, methodName, value, out bool found);
      if (!found) {
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
      }
      if (!(result is IEnumerator routine)) return null;
      return Engine.StartCoroutine(this, routine, methodName);
    }

    public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
    public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
    public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.method_name == methodName); }
    public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
    #endregion

    #region Invoke
    public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

    public void InvokeRepeating(string methodName, float time, float repeatRate) {
      if (repeatRate <= 0f) {
        Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
        return;
      }
      Engine.AddInvoke(this, methodName, time, repeatRate);
    }

    public void CancelInvoke() { Engine.CancelInvokes(this, null); }
    public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
    public bool IsInvoking() { return Engine.IsInvoking(this, null); }
    public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    #endregion
  }
}
