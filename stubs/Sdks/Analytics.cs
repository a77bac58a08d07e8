// Stand-in of Unity Analytics: custom events are printed, never sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {

  public enum AnalyticsResult {
    Ok,
    NotInitialized,
    AnalyticsDisabled,
    TooManyItems,
    SizeLimitReached,
    TooManyRequests,
    InvalidData,
    UnsupportedPlatform
  }

  public static class Analytics {
    public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
      string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + ": " + kv.Value));
      Debug.Log("Analytics event " + customEventName + " {" + data + "}");
      // Always Ok; Unity can refuse an event, e.g. with TooManyItems.
      return AnalyticsResult.Ok;
    }
  }
}
