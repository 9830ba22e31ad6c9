/*
 * Static helpers over the shared notifications pool in the base game data. They define
 * notification types, register listeners per type, and queue notifications and visual actions.
 * Define must run for a type id before RegisterListener or AchiveNotification use it, because both
 * throw InvalidOperationException for unknown ids. AchiveNotification copies the listener keys
 * registered at that moment into the queued notification, so listeners added later are not
 * attached to it.
 */
using GameData;
using GameData.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameControls.Managers
{
    public class MgrNotifications
    {
        /// <summary>
        /// Throws InvalidOperationException when the id is already defined, so an existing type
        /// cannot be redefined or replaced.
        /// </summary>
        public static void Define(string notificationTypeId, string signature, string parametersTemplate)
        {
            var notificationsPool = CodeShotcuts.BaseGameData.NotificationsPool;

            if (notificationsPool.NotificationTypes.ContainsKey(notificationTypeId))
            {
                throw new InvalidOperationException();
            }

            NotificationType newType = new NotificationType()
            {
                NotificationTypeId = notificationTypeId,
                Signature = signature,
                ParametersTemplate = parametersTemplate
            };

            notificationsPool.NotificationTypes.Add(newType.NotificationTypeId, newType);
        }

        public static void AchiveNotification(string notificationTypeId, string formattedParameters)
        {
            var notificationsPool = CodeShotcuts.BaseGameData.NotificationsPool;

            if (!notificationsPool.NotificationTypes.ContainsKey(notificationTypeId))
            {
                throw new InvalidOperationException();
            }

            // Declare a new instance of Notification
            Notification newNotification = new Notification()
            {
                NotificationTypeId = notificationTypeId,
                FormattedParameters = formattedParameters
            };

            // Determine whether it has some listeners or not
            if (notificationsPool.NotificationListeners.ContainsKey(notificationTypeId))
            {
                // The keys are copied into a new list, so later registrations do not change this
                // notification. With no listeners for the type, Listeners keeps the Notification's
                // default value.
                string[] tmpKeys = notificationsPool.NotificationListeners[notificationTypeId].Keys.ToArray();
                newNotification.Listeners = tmpKeys.ToList();
            }

            // Enqueue the new notification
            notificationsPool.NotificationsQueue.Enqueue(newNotification);
        }

        /// <summary>
        /// Listeners are grouped per type in an inner dictionary keyed by GetIdentifier(). A second
        /// registration with the same identifier is silently ignored, and the first one is kept.
        /// </summary>
        public static void RegisterListener(string notificationTypeId, string codeModule, string codeMethod)
        {
            var notificationsPool = CodeShotcuts.BaseGameData.NotificationsPool;

            if (!notificationsPool.NotificationTypes.ContainsKey(notificationTypeId))
            {
                throw new InvalidOperationException();
            }

            NotificationListener newListener = new NotificationListener()
            {
                NotificationTypeId = notificationTypeId,
                CodeModule = codeModule,
                MethodName = codeMethod,
            };

            // Verify whether this new listening request is new
            if (!notificationsPool.NotificationListeners.ContainsKey(notificationTypeId))
            {
                // The inner dictionary is created lazily when the first listener for the type
                // registers.
                notificationsPool.NotificationListeners.Add(notificationTypeId, new Dictionary<string, NotificationListener>());
            }

            string newListenerKey = newListener.GetIdentifier();

            if (!notificationsPool.NotificationListeners[notificationTypeId].ContainsKey(newListenerKey))
            {
                notificationsPool.NotificationListeners[notificationTypeId].Add(newListenerKey, newListener);
            }

        }

        /// <summary>
        /// Enqueues a linked action in the visuals queue.
        /// </summary>
        /// <param name="linkedAction">The linked action to enqueue.</param>
        public static void QueueVisuals(string linkedAction)
        {
            var notificationsPool = CodeShotcuts.BaseGameData.NotificationsPool;
            // The action is not checked or validated; it is only appended to the queue.
            notificationsPool.VisdualsQueue.Enqueue(linkedAction);
        }
    }
}
