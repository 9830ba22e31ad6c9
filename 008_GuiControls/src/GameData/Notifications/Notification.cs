using System.Collections.Generic;

namespace GameData.Notifications
{
    /// <summary>
    /// A fired notification and the identifiers of the listeners it goes to.
    /// </summary>
    public class Notification
    {
        public string NotificationTypeId { get; set; }

        public string FormattedParameters { get; set; }

        public List<string> Listeners { get; set; } = new List<string>();
    }
}
