/*
 * Checks the notification opt-in popup and the local notifications the game schedules through
 * EasyMobile. pending reads what is scheduled, type tells the kinds apart by the CHALLENGE_TYPE
 * entry in userInfo, and schedule plants notifications as a previous session would. The tests
 * boot, save and reboot to count menu entries and to run the start-of-game check.
 */
using System;
using System.Linq;
using EasyMobile;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 15: the notification opt-in popup; the daily challenge and launch sale notifications are scheduled.
/// </summary>
public class NotificationTests
{
	/// <summary>
	/// Relies on the callback running before the method returns; otherwise it returns null.
	/// </summary>
	private static NotificationRequest[] pending()
	{
		NotificationRequest[] requests = null;
		Notifications.GetPendingLocalNotifications(x => requests = x);
		return requests;
	}

	private static string type(NotificationRequest p_request)
	{
		return (string)p_request.content.userInfo[NotificationController.CHALLENGE_TYPE];
	}

	/// <summary>
	/// The daily challenge fires at 11:00 local time on the day after today.
	/// </summary>
	private static DateTime tomorrowAt11()
	{
		return DateTime.Today.AddDays(1).AddHours(11);
	}

	[Fact]
	public void acceptingTheOptInSchedulesTheDailyChallengeAndTheSaleEndAndIsSaved()
	{
		// Entering the menu asks.
		ApplicationController app = TestGame.bootToMenu();
		long saleEnd = app.player().launchSaleData.timeLeft;

		GenericPopupChoice popup = app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
		Assert.Equal("EVENT NOTIFICATIONS", popup.m_title.text);
		// Accepting sets the opt-in and schedules at once, with no engine step needed before the
		// checks.
		popup.m_continueButton.onClick.Invoke();

		Assert.True(app.player().initialNotificationOptInGiven);
		NotificationRequest[] requests = pending();
		Assert.Equal(2, requests.Length);
		NotificationRequest challenge = requests.Single(x => type(x) == NotificationController.DAILY_CHALLENGE_NOTIFICATION_KEY);
		Assert.Equal(tomorrowAt11(), challenge.nextTriggerDate);
		NotificationRequest sale = requests.Single(x => type(x) == NotificationController.LAUNCH_SALE_KEY);
		// Six hours before the sale ends (give or take the moment between the code's two clock reads).
		Assert.InRange((sale.nextTriggerDate - new DateTime(saleEnd).AddHours(-NotificationController.MIN_TIME_SALE_LEFT_TO_NOTIFY)).TotalSeconds, -1, 1);

		Assert.True(TestGame.boot().player().initialNotificationOptInGiven);
	}

	[Fact]
	public void refusedPopupAsksAgainOnTheThirdMenuEntryAndASaleEndingSoonIsNotScheduled()
	{
		ApplicationController app = TestGame.bootToMenu();
		// Closing the popup refuses it; nothing is scheduled and the refusal leaves the opt-in
		// flag false.
		app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE).m_closeButton.onClick.Invoke();
		Engine.run(1.5f);
		Assert.False(app.player().initialNotificationOptInGiven);
		Assert.Empty(pending());

		// Two more saved starts reach the menu without the popup; the next start is the third
		// entry.
		for (int i = 0; i < 2; i++)
		{
			app.get<DataController>().save();
			app = TestGame.boot(5f);
			Assert.Equal(StateDefinition.FLASHLIGHT_SELECT, app.state());
			Assert.Null(app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE));
		}

		// With 5 hours left, the sale already ends within the six-hour warning time, so accepting
		// schedules only the daily challenge.
		app.player().launchSaleData.timeLeft = DateTime.Now.AddHours(5).Ticks;
		app.get<DataController>().save();
		app = TestGame.boot(5f);
		GenericPopupChoice popup = app.get<ViewController>().getView<GenericPopupChoice>(ViewDefinition.GENERIC_POPUP_CHOICE);
		Assert.NotNull(popup);
		popup.m_continueButton.onClick.Invoke();

		Assert.True(app.player().initialNotificationOptInGiven);
		Assert.Equal(NotificationController.DAILY_CHALLENGE_NOTIFICATION_KEY, type(pending().Single()));
	}

	[Fact]
	public void startOfAnOptedInGameCancelsWhatIsDueSoonKeepsSalesAndSchedulesNoDuplicateChallenge()
	{
		TestGame.freshSave();
		ApplicationController app = TestGame.boot();
		app.player().initialNotificationOptInGiven = true;
		app.get<DataController>().save();

		// Scheduled before the splash is over, as if left by the last session.
		TestGame.boot();
		string soonChallenge = schedule(NotificationController.DAILY_CHALLENGE_NOTIFICATION_KEY, 2);
		string soonSale = schedule(NotificationController.LAUNCH_SALE_KEY, 1);
		// The challenge due in 2 hours is cancelled and replaced by one at 11:00 tomorrow, while
		// the sale due in 1 hour is kept.
		Engine.run(5f);

		NotificationRequest[] requests = pending();
		Assert.DoesNotContain(requests, x => x.id == soonChallenge);
		Assert.Contains(requests, x => x.id == soonSale);
		Assert.Equal(tomorrowAt11(), requests.Single(x => type(x) == NotificationController.DAILY_CHALLENGE_NOTIFICATION_KEY).nextTriggerDate);

		TestGame.boot();
		string laterChallenge = schedule(NotificationController.DAILY_CHALLENGE_NOTIFICATION_KEY, 30);
		Engine.run(5f);

		// A challenge due in 30 hours is kept as the only pending notification, and no second
		// challenge is added.
		Assert.Equal(laterChallenge, pending().Single().id);
	}

	/// <summary>
	/// Returns the id that the plugin gives the notification, so the tests can find it among the
	/// pending ones.
	/// </summary>
	private static string schedule(string p_type, int p_hours)
	{
		NotificationContent content = new NotificationContent();
		content.userInfo = new System.Collections.Generic.Dictionary<string, object>();
		content.userInfo.Add(NotificationController.CHALLENGE_TYPE, p_type);
		return Notifications.ScheduleLocalNotification(DateTime.Now.AddHours(p_hours), content);
	}
}
