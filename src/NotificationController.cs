/*
 * Schedules local notifications through EasyMobile: a daily challenge reminder for the next day
 * and an alert before a launch sale ends. startNotificationCycle fetches pending notifications
 * asynchronously. Its callback cancels those due soon and schedules a new challenge reminder
 * unless a later one already exists. Until the player opts in, setupNotifications shows the opt-in
 * popup every third call. Accepting initializes notifications, schedules both kinds and saves.
 */
using EasyMobile;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class NotificationController : ZennoMexController
{
    public const int MAX_TIME_AFTER_OPEN_CAN_BE_NOTIFIED = 4; //Hours
    public const int MIN_TIME_SALE_LEFT_TO_NOTIFY = 6; //Hours
    /// <summary>
    /// Key in each notification's userInfo naming its kind, DAILY_CHALLENGE or LAUNCH_SALE; the
    /// pending callback reads it back.
    /// </summary>
    public const string CHALLENGE_TYPE = "CHALLENGE_TYPE";
    public const string DAILY_CHALLENGE_NOTIFICATION_KEY = "DAILY_CHALLENGE"; 
    public const string LAUNCH_SALE_KEY = "LAUNCH_SALE"; 

    private string[] DAILY_CHALLENGE_TITLES = { 
        "Delicious New Challenges",
        "New Daily Challenges Available"
    };

    private string[] DAILY_CHALLENGE_BODYS = { 
        "We just took some fresh new challenges out of the oven! \U0001F36A", 
        "These new challenges sure are sugary! \U0001F361",
        "Can you complete all the daily challenges today? \U0001F36B",
        "We donut want you to miss out on these challenges today! \U0001F369"
    };

    private bool m_prepareDailyChallengeNotification;
	private GenericPopupChoice m_optInNotificationsPopup;
    
    /// <summary>
    /// Initialized at startup only for players who have already opted in.
    /// </summary>
    public override void initialize()
    {
        base.initialize();
        
		if(m_dataController.playerData.initialNotificationOptInGiven)
			EasyMobile.Notifications.Init();
    }

    public void startNotificationCycle()
    {
        m_prepareDailyChallengeNotification = true;
        // Get all pending notifications from local storage
        EasyMobile.Notifications.GetPendingLocalNotifications(OnPendingNotificationsReceived);
    }

    /// <summary>
    /// Every pending request must carry a CHALLENGE_TYPE entry. Sale alerts are left alone; any
    /// other notification due in under four hours is cancelled, and a challenge due later stops a
    /// new one being made. E.g. a challenge due in 2 hours is cancelled and replaced; one due in 20
    /// hours is kept.
    /// </summary>
    private void OnPendingNotificationsReceived(NotificationRequest[] pendingRequests)
    {
        m_prepareDailyChallengeNotification = true;
        for (int i = 0; i < pendingRequests.Length; i++)
        {
            NotificationRequest pendingRequest = pendingRequests[i];
            string challengeType = pendingRequest.content.userInfo[CHALLENGE_TYPE].ToString();
            bool isSale = challengeType.Equals(LAUNCH_SALE_KEY);

            if (isSale) continue; //dont reschedule sale notifications

            bool isChallenge = challengeType.Equals(DAILY_CHALLENGE_NOTIFICATION_KEY);

            if ((pendingRequest.nextTriggerDate - DateTime.Now).TotalHours < MAX_TIME_AFTER_OPEN_CAN_BE_NOTIFIED)
            {
                EasyMobile.Notifications.CancelPendingLocalNotification(pendingRequest.id);
            }
            else if (isChallenge)
            {
                m_prepareDailyChallengeNotification = false;
            }
        }

        if (m_prepareDailyChallengeNotification)
        {
            prepareDailyChallengeNotification();
        }
    }

    private void prepareDailyChallengeNotification()
    {
        NotificationContent notificationContent = new NotificationContent();
        notificationContent.title = DAILY_CHALLENGE_TITLES[UnityEngine.Random.Range(0, DAILY_CHALLENGE_TITLES.Length)];
        notificationContent.body = DAILY_CHALLENGE_BODYS[UnityEngine.Random.Range(0, DAILY_CHALLENGE_BODYS.Length)];
        notificationContent.userInfo = new Dictionary<string, object>();
        notificationContent.userInfo.Add(CHALLENGE_TYPE, DAILY_CHALLENGE_NOTIFICATION_KEY);

        // Fires at 11:00 local time on the next calendar day, e.g. a call at 22:30 schedules it
        // for 11:00 the following morning.
        DateTime nextTriggerDate = DateTime.Now.AddDays(1);
        DateTime validDate = new DateTime(nextTriggerDate.Year, nextTriggerDate.Month, nextTriggerDate.Day, 11, 0, 0);
        EasyMobile.Notifications.ScheduleLocalNotification(validDate, notificationContent);
    }

    private void prepareLaunchSaleNotification()
    {
        LaunchSaleData saleData = m_dataController.playerData.launchSaleData;

        if (!saleData.purchased && !saleData.disabled)
        {
            // timeLeft is compared with DateTime.Now.Ticks, so it holds the sale's end as a tick
            // count; the alert is scheduled only with at least six hours to go.
            if (saleData.timeLeft - System.DateTime.Now.Ticks >= System.TimeSpan.TicksPerHour * NotificationController.MIN_TIME_SALE_LEFT_TO_NOTIFY)
            {
                NotificationContent notificationContent = new NotificationContent();
                notificationContent.title = "Launch Sale Ending!";
                notificationContent.body = "Login now to get 50% off!";
                notificationContent.userInfo = new Dictionary<string, object>();
                notificationContent.userInfo.Add(CHALLENGE_TYPE, LAUNCH_SALE_KEY);

                // The Now terms cancel out, so the trigger is the sale end minus six hours.
                System.DateTime triggerDate = new System.DateTime(System.DateTime.Now.Ticks + (saleData.timeLeft - System.TimeSpan.TicksPerHour * NotificationController.MIN_TIME_SALE_LEFT_TO_NOTIFY - System.DateTime.Now.Ticks));
                EasyMobile.Notifications.ScheduleLocalNotification(triggerDate, notificationContent);
            }
        }
    }
    
	/// <summary>
	/// Counts nextTimeAskForNotificationPopup down on each call; at 0 it opens the popup and resets
	/// to 2, so starting from 2 the popup appears on the third call.
	/// </summary>
	public void setupNotifications () {
		if(m_dataController.playerData.initialNotificationOptInGiven == false)
		{
            if (m_dataController.playerData.nextTimeAskForNotificationPopup > 0)
            {
                m_dataController.playerData.nextTimeAskForNotificationPopup--;
            }
            else
            {
                m_dataController.playerData.nextTimeAskForNotificationPopup = 2;
                m_optInNotificationsPopup = m_viewController.open<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
                m_optInNotificationsPopup.setPopupInfo("EVENT NOTIFICATIONS", "Get notified when daily challenges and spooky events are available to play!", false);
                m_optInNotificationsPopup.closeAction += refuseOptInNotifications;
                m_optInNotificationsPopup.continueAction += acceptedOptInNotifications;
            }
		}
	}

	/// <summary>
	/// Both handlers are unsubscribed so neither runs again for this popup.
	/// </summary>
	private void refuseOptInNotifications () {
		m_optInNotificationsPopup.closeAction -= refuseOptInNotifications;
        m_optInNotificationsPopup.continueAction -= acceptedOptInNotifications;
    }

	/// <summary>
	/// Init runs before scheduling, as in initialize, which calls it only once the opt-in flag
	/// saved here is set.
	/// </summary>
	private void acceptedOptInNotifications () {
		EasyMobile.Notifications.Init();
		m_optInNotificationsPopup.closeAction -= refuseOptInNotifications;
        m_optInNotificationsPopup.continueAction -= acceptedOptInNotifications;

		m_dataController.playerData.initialNotificationOptInGiven = true;

        prepareDailyChallengeNotification();
        prepareLaunchSaleNotification();

        m_dataController.save();
    }
}
