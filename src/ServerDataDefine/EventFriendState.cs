/*
 * Friend states for events, numbered 0 to 4, with STATE_NONE as 0.
 */
namespace ServerDataDefine
{
	public enum EventFriendState
	{
		STATE_NONE,
		STATE_LOGIN_LOST,
		STATE_LOST,
		STATE_BATTLE,
		STATE_WIN,
	};
}
