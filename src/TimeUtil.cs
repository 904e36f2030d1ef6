using System;
using UnityEngine;

/// <summary>
/// 時間ユーティリティ
/// Server times are UNIX seconds (UTC). Master timings are packed as YYYYMMDDHH in local time.
/// </summary>
public static class TimeUtil
{
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// サーバー時間 → ローカル時間
	/// </summary>
	public static DateTime ConvertServerTimeToLocalTime(ulong unServerTime)
	{
		return UNIX_EPOCH.AddSeconds(unServerTime).ToLocalTime();
	}

	/// <summary>
	/// ローカル時間 → サーバー時間
	/// </summary>
	public static ulong ConvertLocalTimeToServerTime(DateTime cLocalTime)
	{
		double dSec = (cLocalTime.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
		if (dSec <= 0.0)
		{
			return 0;
		}
		return (ulong)dSec;
	}

	/// <summary>
	/// YYYYMMDDHH → DateTime. An hour of 24 gives midnight of the next day.
	/// </summary>
	public static DateTime GetDateTime(uint unTiming)
	{
		int nYear	= (int)(unTiming / 1000000);
		int nMonth	= (int)(unTiming / 10000 % 100);
		int nDay	= (int)(unTiming / 100 % 100);
		int nHour	= (int)(unTiming % 100);
		return new DateTime(nYear, nMonth, nDay).AddHours(nHour);
	}

	/// <summary>
	/// 残り時間の表示文言（日・時間・分・秒の一番大きい単位）
	/// </summary>
	public static string GetCountDownMessage(TimeSpan cSpan)
	{
		if (cSpan.TotalDays > 1.0)
		{
			return string.Format(GameTextUtil.GetText("MM_TIMELIMIT_DAYS"), (int)cSpan.TotalDays);
		}
		if (cSpan.TotalHours > 1.0)
		{
			return string.Format(GameTextUtil.GetText("MM_TIMELIMIT_HOUR"), (int)cSpan.TotalHours);
		}
		if (cSpan.TotalMinutes > 1.0)
		{
			return string.Format(GameTextUtil.GetText("MM_TIMELIMIT_MINUTES"), (int)cSpan.TotalMinutes);
		}
		return string.Format(GameTextUtil.GetText("MM_TIMELIMIT_SECOND"), Math.Max(0, (int)cSpan.TotalSeconds));
	}

	/// <summary>
	/// フレーム時間の倍率：30fps の 1 フレームで 1.0
	/// </summary>
	public static float GetDeltaTimeRate()
	{
		return Time.deltaTime * 30.0f;
	}

	/// <summary>
	/// YYYYMMDDHH の曜日（日曜 0 ～ 土曜 6）：ログインカレンダーの日付もマスターのタイミングと同じ形
	/// </summary>
	public static int GetDayOfWeek(uint unDate)
	{
		return (int)GetDateTime(unDate).DayOfWeek;
	}
}
