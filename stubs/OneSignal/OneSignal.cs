// Stand-in for the OneSignal push notification SDK: each call prints one line
using System;

public class OSNotificationOpenedResult {}

public class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	static OSInFocusDisplayOption displayType = OSInFocusDisplayOption.InAppAlert;
	public static OSInFocusDisplayOption inFocusDisplayType {
		get { return displayType; }
		set { displayType = value; Console.WriteLine("OneSignal inFocusDisplayType " + value); }
	}

	public class UnityBuilder
	{
		public string appID;
		public NotificationOpened notificationOpenedDelegate;

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpenedDelegate = inNotificationOpenedDelegate;
			Console.WriteLine("OneSignal HandleNotificationOpened");
			return this;
		}

		/// <summary>
		/// Only prints: no SDK starts and the stored delegate is never called, unlike OneSignal,
		/// which begins initialization here.
		/// </summary>
		public void EndInit()
		{
			Console.WriteLine("OneSignal EndInit " + appID);
		}
	}

	public static UnityBuilder StartInit(string appID)
	{
		Console.WriteLine("OneSignal StartInit " + appID);
		return new UnityBuilder { appID = appID };
	}
}
