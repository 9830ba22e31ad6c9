namespace GameData.Notifications
{
    /// <summary>
    /// A script method called with a notification's parameters.
    /// </summary>
    public class NotificationListener
    {
        public string NotificationTypeId { get; set; }

        public string CodeModule { get; set; }

        public string MethodName { get; set; }

        /// <summary>
        /// The method's name as a script calls it: Module.method.
        /// </summary>
        public string GetIdentifier()
        {
            if (string.IsNullOrEmpty(CodeModule))
            {
                return MethodName;
            }

            return CodeModule + "." + MethodName;
        }
    }
}
