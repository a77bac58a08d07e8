using UnityEngine;
using System;
using DeviceServices;

//local notifications of the device
public static class MyNotifications {
  public static int is_active = -1; //-1 - not asked yet, 0 - off, 1 - on
  public static bool is_init = false;

  private static string title = "Zombie Derby 2";

  public static void Init() {
    is_init = true;
    if (is_active != 1) {
      return;
    }

    LocalNotifications.RequestPermission();
    //come back in three days
    PushLocalStart(DateTime.Now.AddDays(3), Translate.I.DoTranslate("NOTIF_1"), "3days", 1);
  }

  public static void PushLocalStart(DateTime fire_date, string text, string tag, int id) {
    if (is_active != 1) {
      return;
    }
    LocalNotifications.Schedule(id, tag, title, text, fire_date);
    Main.DebugLog("PushLocalStart #" + id + " (" + tag + "): " + fire_date);
  }

  //is_cancel_scheduled: false - only a shown one is removed
  public static void PushLocalDelete(string tag, int id, bool is_cancel_scheduled) {
    LocalNotification notification = LocalNotifications.List().Find(n => n.id == id);
    if (notification != null && (is_cancel_scheduled || notification.fire_date <= DateTime.Now)) {
      LocalNotifications.Cancel(id);
    }
    Main.DebugLog("PushLocalDelete #" + id + " (" + tag + ")");
  }

  //is_cancel_scheduled: false - only the shown ones are removed (the game is opened)
  public static void ClearAll(bool is_cancel_scheduled) {
    LocalNotifications.ClearDelivered();
    if (is_cancel_scheduled) {
      LocalNotifications.CancelAll();
    }
  }
}
