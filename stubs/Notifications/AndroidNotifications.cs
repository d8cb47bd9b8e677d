// Stand-in for Unity's Android notifications (Unity.Notifications.Android): nothing is posted; channels and scheduled notifications are kept and printed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Unity.Notifications.Android
{
    public enum Importance { High }

    public class AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Importance Importance { get; set; }
        public string Description { get; set; }
    }

    public class AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    /// A notification as scheduled: on which channel, with which id.
    public class ScheduledNotification
    {
        public AndroidNotification Notification { get; set; }
        public string Channel { get; set; }
        public int Id { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        /// The registered channels.
        public static readonly List<AndroidNotificationChannel> Channels = new List<AndroidNotificationChannel>();
        /// The scheduled notifications; sending again with an id already scheduled replaces that one, as on Android.
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        public static void DeleteNotificationChannel(string channelId)
        {
            Channels.RemoveAll(c => c.Id == channelId);
            Scheduled.RemoveAll(s => s.Channel == channelId);
        }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            Channels.RemoveAll(c => c.Id == channel.Id);
            Channels.Add(channel);
        }

        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            Scheduled.RemoveAll(s => s.Id == id);
            Scheduled.Add(new ScheduledNotification { Notification = notification, Channel = channelId, Id = id });
            Console.WriteLine($"[notification] scheduled on {channelId}, id {id}: \"{notification.Title}\" - \"{notification.Text}\" at " +
                notification.FireTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
        }
    }
}
