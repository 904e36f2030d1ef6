/// <summary>
/// ローカル通知ユーティリティ
/// </summary>
public static class LocalNotificationUtil
{
	/// <summary>
	/// 最新のスタミナ（サーバーから受け取るたびに更新）
	/// </summary>
	public static uint m_StaminaNow = 0;

	/// <summary>
	/// 登録済みのローカル通知を取り消す
	/// </summary>
	public static void CancelNotification()
	{
		PQDMLocalNotification.CancelAllNotifications();
	}
}
