// Stands in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidEventListener):
// local notifications are kept in a list that can be read (EtceteraAndroid.scheduledNotifications) and
// are logged as they are scheduled, as the device would show them;
// the custom web view keeps the last URL it was asked to show.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
    public class Notification
    {
        public int id;
        public long secondsFromNow;
        public string title;
        public string subtitle;
        public string tickerText;
        public string extraData;
    }

    static int lastNotificationId;
    public static readonly List<Notification> scheduledNotifications = new List<Notification>();
    public static string customWebViewUrl;

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
    {
        Notification notification = new Notification();
        notification.id = ++lastNotificationId;
        notification.secondsFromNow = secondsFromNow;
        notification.title = title;
        notification.subtitle = subtitle;
        notification.tickerText = tickerText;
        notification.extraData = extraData;
        scheduledNotifications.Add(notification);
        Debug.Log(string.Format("EtceteraAndroid.scheduleNotification: {0} in {1} s: {2}", notification.id, secondsFromNow, subtitle));
        return notification.id;
    }

    public static void cancelNotification(int notificationId)
    {
        scheduledNotifications.RemoveAll(n => n.id == notificationId);
    }

    public static void cancelAllNotifications()
    {
        scheduledNotifications.Clear();
    }

    public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
    {
        customWebViewUrl = url;
        Debug.Log("EtceteraAndroid.showCustomWebView: " + url);
    }
}

// The plug-in's listener object; the game only needs it to exist (no dialogs are shown through it).
public class EtceteraAndroidEventListener : MonoBehaviour
{
}
