using System.Collections.Generic;

namespace GameData.Notifications
{
    /// <summary>
    /// The defined notification types, their listeners, the notifications waiting to be processed
    /// and the linked actions queued to show their visuals.
    /// </summary>
    public class NotificationsPool
    {
        public Dictionary<string, NotificationType> NotificationTypes { get; set; } =
            new Dictionary<string, NotificationType>();

        /// <summary>
        /// By notification type id, then by listener identifier.
        /// </summary>
        public Dictionary<string, Dictionary<string, NotificationListener>> NotificationListeners { get; set; } =
            new Dictionary<string, Dictionary<string, NotificationListener>>();

        public Queue<Notification> NotificationsQueue { get; set; } = new Queue<Notification>();

        public Queue<string> VisdualsQueue { get; set; } = new Queue<string>();
    }
}
