// Stand-in of the device's local notification service: keeps the scheduled notifications, lists them and prints what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceServices {
  public class LocalNotification {
    public int id;
    public string tag;
    public string title;
    public string text;
    public DateTime fire_date;
  }

  public static class LocalNotifications {
    private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

    public static void RequestPermission() {
      Console.WriteLine("[Notifications] permission granted");
    }

    // A notification with the same id replaces the scheduled one.
    public static void Schedule(int id, string tag, string title, string text, DateTime fire_date) {
      scheduled.RemoveAll(n => n.id == id);
      scheduled.Add(new LocalNotification { id = id, tag = tag, title = title, text = text, fire_date = fire_date });
      Console.WriteLine("[Notifications] scheduled #" + id + " (" + tag + ") at " + fire_date.ToString("yyyy-MM-dd HH:mm:ss") + ": " + text);
    }

    public static void Cancel(int id) {
      int count = scheduled.RemoveAll(n => n.id == id);
      Console.WriteLine("[Notifications] cancelled #" + id + (count == 0 ? " (none scheduled)" : string.Empty));
    }

    public static void CancelAll() {
      Console.WriteLine("[Notifications] cancelled all (" + scheduled.Count + ")");
      scheduled.Clear();
    }

    // Removes the notifications already shown (their time has passed) from the notification bar.
    public static void ClearDelivered() {
      int count = scheduled.RemoveAll(n => n.fire_date <= DateTime.Now);
      Console.WriteLine("[Notifications] cleared " + count + " shown");
    }

    public static List<LocalNotification> List() {
      return scheduled.OrderBy(n => n.fire_date).ToList();
    }

    // Test hook: an empty service.
    public static void Reset() {
      scheduled.Clear();
    }
  }
}
