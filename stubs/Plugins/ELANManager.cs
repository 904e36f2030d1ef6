// Stands in for the local-notification plugin: the device shows no notifications; requests are logged.
using UnityEngine;

public class ELANManager
{
	public static void SendNotification(string title, string text, int delay)
	{
		Debug.Log("Notification in " + delay + "s: " + title);
	}

	public static void CancelAllNotifications()
	{
		Debug.Log("Notifications cancelled");
	}
}
