// Stand-in of the Unity engine: what a coroutine can yield (Coroutine, WaitForSeconds, CustomYieldInstruction...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class YieldInstruction { }

  public sealed class Coroutine : YieldInstruction {
    internal enum Wait { None, Frame, Seconds, Custom, Coroutine, EndOfFrame, FixedUpdate }

    internal readonly MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal bool done;
    internal Wait wait;
    internal object wait_object;
    internal float wait_until;
    internal int wait_frame;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
      this.owner = owner;
      stack.Push(routine);
    }
  }

  public sealed class WaitForSeconds : YieldInstruction {
    internal float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
  }

  public sealed class WaitForEndOfFrame : YieldInstruction { }

  public sealed class WaitForFixedUpdate : YieldInstruction { }

  public abstract class CustomYieldInstruction : IEnumerator {
    public abstract bool keepWaiting { get; }
    public object Current { get { return null; } }
    public bool MoveNext() { return keepWaiting; }
    public virtual void Reset() { }
  }

  public class AsyncOperation : YieldInstruction {
    /// <summary>
    /// Operations start out done here; Unity's report isDone as false until their work finishes.
    /// </summary>
    public bool isDone { get; internal set; } = true;
    public event Action<AsyncOperation> completed;

    internal void Complete() {
      isDone = true;
      completed?.Invoke(this);
    }
  }
}
