namespace GameData.Notifications
{
    /// <summary>
    /// A kind of notification: the parameters template is formatted with the values a notification is fired with.
    /// </summary>
    public class NotificationType
    {
        public string NotificationTypeId { get; set; }

        public string Signature { get; set; }

        public string ParametersTemplate { get; set; }
    }
}
