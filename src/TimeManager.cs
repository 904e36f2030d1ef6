using System;
using UnityEngine;

/// <summary>
/// 時間管理：サーバー時間に合わせた現在時刻
/// The device clock runs the time; SetupServerTime stores how far the server is from it, so the
/// time keeps going while the app is in the background.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
	/// <summary>
	/// 現在時刻（ローカル時間）
	/// </summary>
	public DateTime		m_TimeNow;

	/// <summary>
	/// サーバー時刻 - 端末時刻
	/// </summary>
	private TimeSpan	m_ServerOffset = TimeSpan.Zero;

	protected override void Awake()
	{
		base.Awake();
		m_TimeNow = DateTime.Now;
	}

	protected void Update()
	{
		m_TimeNow = DateTime.Now + m_ServerOffset;
	}

	/// <summary>
	/// サーバー時間で補正
	/// </summary>
	public void SetupServerTime(ulong unServerTime)
	{
		DateTime cNow = DateTime.Now;
		m_ServerOffset = TimeUtil.ConvertServerTimeToLocalTime(unServerTime) - cNow;
		m_TimeNow = cNow + m_ServerOffset;
	}

	/// <summary>
	/// 期間内チェック（YYYYMMDDHH、開始を含み終了を含まない。0 は期限無し）
	/// </summary>
	public bool CheckWithinTime(uint unTimingStart, uint unTimingEnd)
	{
		if (unTimingStart != 0 && m_TimeNow < TimeUtil.GetDateTime(unTimingStart))
		{
			return false;
		}
		if (unTimingEnd != 0 && m_TimeNow >= TimeUtil.GetDateTime(unTimingEnd))
		{
			return false;
		}
		return true;
	}
}
