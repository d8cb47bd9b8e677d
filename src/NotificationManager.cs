/*
 * Schedules local Android notifications from the Inspector list each time the object wakes.
 * Notifcations recreates one channel and then calls SendNotification for every entry. Each
 * notification fires Delay hours after the current local time.
 */
using System;
using System.Xml.XPath;
using UnityEngine;
using Unity.Notifications.Android;

public class NotificationManager : MonoBehaviour
{
    [SerializeField] private string _gameName = "Test";

    [SerializeField] private Notification[] _notifications;

    private void Awake()
    {
        Notifcations();
    }

    private void Notifcations()
    {
        var channelId = "channel_id";

        // Deleting the channel before registering it means the settings below are applied again on
        // every run.
        AndroidNotificationCenter.DeleteNotificationChannel(channelId);

        var channel = new AndroidNotificationChannel()
        {
            Id = channelId,
            Name = "Default Channel",
            Importance = Importance.High,
            Description = "Generic notifications",
            
        };
        AndroidNotificationCenter.RegisterNotificationChannel(channel);

        for (var i = 0; i < _notifications.Length; i++)
        {
            // IDs run from 1 to N in list order, so each entry keeps the same ID across launches;
            // for example, the third entry uses ID 3.
            SendNotification(channelId, i + 1, _gameName, _notifications[i].Message, _notifications[i].Delay);
        }
    }

    private void SendNotification(string channel, int notificationID, string title, string text, int time)
    {
        // Delay is counted in whole hours from now, so a Delay of 24 fires one day after Awake.
        var notification = new AndroidNotification
        {
            Title = title,
            Text = text,
            FireTime = DateTime.Now.AddHours(time)
        };

        AndroidNotificationCenter.SendNotificationWithExplicitID(notification, channel, notificationID);
    }
}

/// <summary>
/// Holds the message text and delay in hours for one notification, editable in the Inspector.
/// </summary>
[System.Serializable]
public class Notification
{
    public string Message;
    public int Delay;
}
