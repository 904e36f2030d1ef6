namespace ServerDataDefine
{
	//PacketStructPresent.delete_timing がこの値の時は日時ではない
	public enum PRESENT_TIMESTAMP_LIFETIME
	{
		/// <summary>
		/// The values 0 and 1 in delete_timing are these markers, not times.
		/// </summary>
		CLIENT_LIFETIME30,			//送信から30日
		CLIENT_LIFETIME_FREE,		//無期限
	};
}
