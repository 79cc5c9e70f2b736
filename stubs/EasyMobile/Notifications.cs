// Stand-in for Easy Mobile's EasyMobile.Notifications (with NotificationContent, NotificationRequest): local notifications are kept in memory, and each one scheduled or cancelled is logged.
using System;
using System.Collections.Generic;

namespace EasyMobile
{
	public class NotificationContent
	{
		public string title;
		public string body;
		public Dictionary<string, object> userInfo;
	}

	public class NotificationRequest
	{
		public string id { get; private set; }
		public NotificationContent content { get; private set; }
		public DateTime nextTriggerDate { get; private set; }

		internal NotificationRequest(string p_id, NotificationContent p_content, DateTime p_triggerDate)
		{
			id = p_id;
			content = p_content;
			nextTriggerDate = p_triggerDate;
		}
	}

	public static class Notifications
	{
		private static readonly List<NotificationRequest> s_requests = new List<NotificationRequest>();
		private static int s_nextId;

		static Notifications()
		{
			// Engine.reset (tests) forgets every scheduled notification.
			UnityEngine.Engine.resetAction += () => s_requests.Clear();
		}

		public static void Init()
		{
		}

		/// <summary>Keeps the request; returns its id.</summary>
		public static string ScheduleLocalNotification(DateTime triggerDate, NotificationContent content)
		{
			string id = "local-" + (++s_nextId);
			s_requests.Add(new NotificationRequest(id, content, triggerDate));
			UnityEngine.Debug.Log("[EasyMobile] Notification " + id + " scheduled: \"" + content.title + "\" due " + triggerDate.ToString("u"));
			return id;
		}

		/// <summary>Hands back the requests whose trigger date is still ahead (older ones count as delivered).</summary>
		public static void GetPendingLocalNotifications(Action<NotificationRequest[]> callback)
		{
			DateTime now = DateTime.Now;
			s_requests.RemoveAll(r => r.nextTriggerDate <= now);
			callback?.Invoke(s_requests.ToArray());
		}

		public static void CancelPendingLocalNotification(string id)
		{
			foreach (NotificationRequest r in s_requests.FindAll(r => r.id == id))
			{
				UnityEngine.Debug.Log("[EasyMobile] Notification " + id + " cancelled: \"" + r.content.title + "\" due " + r.nextTriggerDate.ToString("u"));
			}
			s_requests.RemoveAll(r => r.id == id);
		}
	}
}
