/*
 * Forwards local notification scheduling and cancelling to ELANManager, but only when PatchManager
 * exists and the matching patch switch reads exactly "0".
 */
using UnityEngine;
using UnityEngine.UI;

public class PQDMLocalNotification
{
	
	public static void SendNotification(string title, string text, int delay)
	{
		if (Singleton<PatchManager>.Instance == null)
			return;
		
		// Any patch text other than "0" silently skips scheduling.
		if (Singleton<PatchManager>.Instance.GetPatchText("LOCAL_NOTIFICATION_REGISTER_DISABLE") != "0")
		{
			return;
		}
		
		// Only sending needs TimeManager; cancelling does not check it.
		if (Singleton<TimeManager>.Instance == null)
			return;
			
		ELANManager.SendNotification(title,text,delay);

	}
	public static void CancelAllNotifications()
	{
		if (Singleton<PatchManager>.Instance == null)
			return;
		
		if (Singleton<PatchManager>.Instance.GetPatchText("LOCAL_NOTIFICATION_CANCEL_DISABLE") != "0")
		{
			return;
		}
		ELANManager.CancelAllNotifications();
	}
	
}
