/*
 * Dispatches script-level notification calls, matched by their exact signature text, to the
 * notifications manager. Define, RegisterListener and QueueVisuals pass their string arguments
 * straight through. ShowQueuedVisuals runs one queued script per call. Fire formats the
 * notification type's parameter template with the extra arguments, records the notification, then
 * drains the pool's notification queue by running one script call per listener. Any signature not
 * matched here throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using GameData.Notifications;

namespace CCHENotifications.Extensions {
	static class Notifications {

		public static VariableValue Process(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
			if(method == "notifications.Define(string, string, string)") {
				GameControls.Managers.MgrNotifications.Define(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToString());
				return null;
			}

			if(method == "notifications.RegisterListener(string, string, string)") {
				GameControls.Managers.MgrNotifications.RegisterListener(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToString());
				return null;
			}

			if(method == "notifications.QueueVisuals(string)") {
				GameControls.Managers.MgrNotifications.QueueVisuals(parameters[0].CastToString());
				return null;
			}

			// Runs at most one queued visual per call; an empty queue returns null without
			// executing anything.
			if(method == "notifications.ShowQueuedVisuals()") {
				string v;
				NotificationsPool notificationsPool = Shotcuts.BaseGameData.NotificationsPool;
				if(notificationsPool.VisdualsQueue.Count == 0)
					return null;
				v = notificationsPool.VisdualsQueue.Dequeue();
				ScriptCaller.Instance.Execute(v, ct, threadId);
				return null;
			}


			// Matched by prefix so Fire works with any number of extra arguments. parameters[0] is
			// the type id and the rest fill the template, e.g. template "{0}, {1}" with extra
			// arguments 5 and "x" gives "5, x". An unknown type id throws from the dictionary
			// lookup.
			if(method.StartsWith("notifications.Fire(string")) {
				NotificationsPool notificationsPool = Shotcuts.BaseGameData.NotificationsPool;
				var typeId = parameters[0].CastToString();
				var t = notificationsPool.NotificationTypes[typeId];


				string formattedParametersTemplate;
				if(parameters.Count == 1)
					formattedParametersTemplate = t.ParametersTemplate;
				else {
					List<VariableValue> formattingParameters = new List<VariableValue>();
					for(int i = 1; i < parameters.Count; i++)
						formattingParameters.Add(parameters[i]);
					formattedParametersTemplate = GetFormatterParameters(t.ParametersTemplate, formattingParameters);
				}
				GameControls.Managers.MgrNotifications.AchiveNotification(typeId, formattedParametersTemplate);
				// The loop checks Count before every dequeue, so anything added to this same queue
				// while listener scripts run is processed in this call as well.
				ProcessNotificationQueue(notificationsPool.NotificationsQueue, ct, threadId);

				return null;
			}

			throw new NotImplementedException();
		}

		static void ProcessNotificationQueue(Queue<Notification> notifications, System.Threading.CancellationToken ct, string threadId) {
			while(notifications.Count > 0) {
				ProcessNotification(notifications.Dequeue(), ct, threadId);
			}
		}

		static void ProcessNotification(Notification notification, System.Threading.CancellationToken ct, string threadId) {
			var typesDic = Shotcuts.BaseGameData.NotificationsPool.NotificationListeners;
			foreach(var listenerId in notification.Listeners) {
				var listener = typesDic[notification.NotificationTypeId][listenerId];
				// Builds a call such as "Listener(a, b);" by pasting the formatted parameters in
				// as raw argument text, so the type's template must produce valid script
				// arguments.
				string script = listener.GetIdentifier() + "(" + notification.FormattedParameters + ");";
				ScriptCaller.Instance.Execute(script, ct, threadId);
			}
		}

		static string GetFormatterParameters(string parametersTemplate, List<VariableValue> parameters) {
			string result = parametersTemplate;
			object[] p = parameters.Select(x => x.CastToString()).ToArray();
			return string.Format(result, p);
		}

	}
}
