/*
 * Serializable launch sale state. The flags and counter start cleared, and timeLeft holds the
 * local-time ticks of a moment three days after creation rather than a remaining duration.
 */
using System;

[Serializable]
public class LaunchSaleData
{
    public const int SHOW_DELAY = 4;
    public bool disabled;
    public bool notificationSetup;
    public bool purchased;
    public int disableCount;
    public long timeLeft;

    public LaunchSaleData()
    {
        disabled = false;
        purchased = false;
        disableCount = 0;
        notificationSetup = false;
        timeLeft = DateTime.Now.AddDays(3).Ticks;
    }
}
